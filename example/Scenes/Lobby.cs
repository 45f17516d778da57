// Placeholder until the lobby scene is written.
public static class Lobby { public static void Build() { } }
