namespace UpgradeLibrary.Class
{
    /// <summary>
    /// totalBytes is null when the content length is unknown.
    /// </summary>
    public delegate void UpdateProgressHandler(object sender, int progressPercentage, long bytesTransferred, long? totalBytes);
}
