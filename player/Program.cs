// The start: does Unity's part for the game (filled in once the engine stand-in lands).
public static class Program
{
    public static int Main(string[] args) { return 0; }
}
