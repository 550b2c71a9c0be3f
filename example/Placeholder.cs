public static partial class Scenes
{
    static void Championship() { }
    static void Game() { }
}
