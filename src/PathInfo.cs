namespace RTapRadioReport
{
    /// <summary>
    /// Paths of one report: the template folder, the measurement worksheet and the Word file
    /// the report is saved to.
    /// </summary>
    public class PathInfo
    {
        public string TemplatePath { get; set; }
        public string WorksheetPath { get; set; }
        public string WordOutputFile { get; set; }
    }

    /// <summary>
    /// Row settings handed to MakeReport with the paths; no report reads a member of it.
    /// </summary>
    public class RowConf
    {
    }
}
