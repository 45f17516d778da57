// Placeholder until the special scenes are written.
public static class Special
{
    public static void Build() { }
    public static void BuildEvent() { }
    public static void BuildSpecialEvent() { }
    public static void BuildInvite() { }
    public static void BuildMap(int map) { }
}
