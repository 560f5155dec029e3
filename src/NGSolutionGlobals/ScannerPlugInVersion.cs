namespace NGSolutionGlobals
{
    /// <summary>
    /// One plug-in version offered by the update service, as CreatePluginList converts it.
    /// </summary>
    public class ScannerPlugInVersion
    {
        public string Name { get; set; }
        public string Revision { get; set; }
        public int Build { get; set; }
        public GlobalEnumerations.NGPluginTypes Type { get; set; }
        public string Family { get; set; }
        public string Firmware { get; set; }
        public long Size { get; set; }
        public double SchemaVersion { get; set; }
        public string DownloadURL { get; set; }
    }
}
