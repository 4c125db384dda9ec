/// <summary>The runner's scenes: runner (level 0) and record.</summary>
static class Runner
{
    public static void Run()
    {
    }

    public static void Record()
    {
    }
}
