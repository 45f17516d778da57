// Placeholder until the battle scene is written.
public static class Battle { public static void Build() { } }
