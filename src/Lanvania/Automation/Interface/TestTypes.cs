namespace Lanvania.Automation.Interface
{
    /// <summary>
    /// The kinds of automated test run, as named by the launch's "auto-testtype" entry.
    /// </summary>
    public enum TestTypes
    {
        SimCli
    }
}
