using System.IO;
using System.Net.Http;
using System.Net.Http.Handlers;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using UpgradeLibrary.Exceptions;
using UpgradeLibrary.Interfaces;
namespace UpgradeLibrary.Class
{
    /// <summary>
    /// Drives one device through bootloader entry, firmware upload and reboot over plain HTTP to
    /// its IP.
    /// </summary>
    public class UpdaterRoomControllerFirstGeneration : IUpdateRoomController
    {
        /// <summary>
        /// When injected, this handler replaces both the retry and progress handlers, so
        /// ProgressUpdate never fires.
        /// </summary>
        private readonly HttpMessageHandler _httpMessageHandler;

        private const string ResetRequest = "resetmcu.cgi";
        private const string InitRequest = "upload.cgi?maj=UP";
        private const string UploadRequest = "upload.cgi";
        private string _roomControllerIp;
        public event UpdateProgressHandler ProgressUpdate;

        public UpdaterRoomControllerFirstGeneration()
        {
        }

        public UpdaterRoomControllerFirstGeneration(HttpMessageHandler httpHandler)
        {
            _httpMessageHandler = httpHandler;
        }

        /// <summary>
        /// Must be called before any request; only the IP is kept.
        /// </summary>
        public void SetRoomControllerToUpdate(RoomController roomController)
        {
            this._roomControllerIp = roomController.IpAddress;
        }

        public async Task<bool> EnterInBootLoadMode()
        {
            try
            {
                // Returns false on a non-success status; exceptions from the retry handler are not
                // HttpRequestException and pass through unchanged.
                return await ExecuteGetHttpRequest(InitRequest);
            }
            catch (HttpRequestException ex)
            {
                throw new NetworkUpdateException(ex);
            }
        }

        public async Task<bool> SendFirmware(string pathFileToSend)
        {
            try
            {
                if (!string.IsNullOrEmpty(pathFileToSend))
                {
                    ProgressMessageHandler httpProgressHandler = null;
                    HttpClient httpClient;

                    if (_httpMessageHandler != null)
                    {
                        httpClient = new HttpClient(_httpMessageHandler, false);
                    }
                    else
                    {
                        // Progress events come only from this default path.
                        httpProgressHandler = new ProgressMessageHandler(new HttpClientHandler());
                        httpProgressHandler.HttpSendProgress += HttpProgressHandlerOnHttpSendProgress;

                        httpClient = new HttpClient(httpProgressHandler);
                    }

                    // Disposing the content closes the firmware file; disposing the client leaves an
                    // injected handler open for the next request. No explicit timeout here, so
                    // HttpClient's default of 100 seconds bounds the upload.
                    using (httpClient)
                    using (var content = PrepareContentForSendRequest(pathFileToSend))
                    using (var response = await httpClient.PostAsync(GetUrlClient() + "/" + UploadRequest, content))
                    {
                        if (httpProgressHandler != null)
                        {
                            // Detaching leaves the local progress handler holding no reference to this
                            // instance.
                            httpProgressHandler.HttpSendProgress -= HttpProgressHandlerOnHttpSendProgress;
                        }

                        return response.IsSuccessStatusCode;
                    }
                }
                // Not an HttpRequestException, so it escapes the catch below unchanged.
                throw new NoFirmwareToSendException();
            }
            catch (HttpRequestException ex)
            {
                throw new NetworkUpdateException(ex);
            }
        }

        public async Task<bool> RebootOnProductiveMode()
        {
            try
            {
                return await ExecuteGetHttpRequest(ResetRequest);
            }
            catch (HttpRequestException ex)
            {
                throw new NetworkUpdateException(ex);
            }
        }

        private HttpContent PrepareContentForSendRequest(string pathFile)
        {
            // FileMode.Open throws if the file does not exist.
            var fileContent = new StreamContent(new FileStream(pathFile, FileMode.Open));
            // The part goes under the form field "datafile" with the local file name.
            fileContent.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
            {
                Name = "datafile",
                FileName = Path.GetFileName(pathFile)
            };
            fileContent.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
            return new MultipartFormDataContent
            {
                fileContent
            };
        }

        private void HttpProgressHandlerOnHttpSendProgress(object sender, HttpProgressEventArgs e)
        {
            // Relays sender and figures unchanged; TotalBytes may be null.
            ProgressUpdate?.Invoke(sender, e.ProgressPercentage, e.BytesTransferred, e.TotalBytes);
        }

        private async Task<bool> ExecuteGetHttpRequest(string request)
        {
            if (!string.IsNullOrEmpty(_roomControllerIp))
            {
                // The default path wraps the socket handler in the retry handler.
                using (var httpClient = _httpMessageHandler == null
                    ? new HttpClient(new RetryEnterInBootloadModeHandler { InnerHandler = new HttpClientHandler() })
                    : new HttpClient(_httpMessageHandler, false))
                {
                    // One hour, so a slow device answer is not cut off at HttpClient's 100-second
                    // default.
                    httpClient.Timeout = new System.TimeSpan(1, 0, 0);
                    using (var response = await httpClient.GetAsync(GetUrlClient() + "/" + request))
                    {
                        return response.IsSuccessStatusCode;
                    }
                }
            }
            throw new NoIpAddressUpdaterException();
        }

        private string GetUrlClient()
        {
            // Plain HTTP on the default port; the IP string is inserted as is.
            return "http://" + this._roomControllerIp;
        }
    }
}
