using System;

namespace RalriBex.Models
{
    /// <summary>Closes the app (platform service).</summary>
    public interface ICloseApplication
    {
        void closeApplication();
    }

    /// <summary>The device's location service (platform service).</summary>
    public interface IGPSPermission
    {
        bool IsLocationEnabled();
        void EnableGPS();
    }

    /// <summary>Downloads a file into a folder of the app's data (platform service).</summary>
    public interface IDownloader
    {
        void DownloadFile(string url, string folder);
        event EventHandler<DownloadEventArgs> OnFileDownloaded;
        event EventHandler<ProgressEventArgs> OnProgressValueChanged;
    }

    public class DownloadEventArgs : EventArgs
    {
        public bool FileSaved { get; }

        public DownloadEventArgs(bool fileSaved)
        {
            FileSaved = fileSaved;
        }
    }

    public class ProgressEventArgs : EventArgs
    {
        /// <summary>The part downloaded, from 0 to 1.</summary>
        public double ProgressP { get; }

        public ProgressEventArgs(double progressP)
        {
            ProgressP = progressP;
        }
    }
}
