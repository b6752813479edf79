using System;
using System.IO;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using UpgradeLibrary.Exceptions;
namespace UpgradeLibrary.Class
{
    /// <summary>
    /// Retries a request after 500 ms when the socket reports TimedOut, up to MaxRetry times.
    /// </summary>
    public class RetryEnterInBootloadModeHandler : DelegatingHandler
    {
        private const int MaxRetry = 1; // Maximum number of retries

        /// <summary>
        /// The counter lives on the handler, so it counts across every request sent through this
        /// instance.
        /// </summary>
        private int _numberOfRetry;

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            while (true)
            {
                try
                {
                    return await base.SendAsync(request, cancellationToken);
                }
                catch (Exception ex)
                {
                    // Only an IOException wrapping a SocketException is translated; anything else
                    // is rethrown as is.
                    if (ex is IOException)
                    {
                        if (ex.InnerException is SocketException socketException)
                        {
                            if (socketException.SocketErrorCode == SocketError.TimedOut)
                            {
                                await RetrySend(cancellationToken, ex);
                                continue;
                            }
                            else
                            {
                                // OperationAborted becomes TimeOutUpdaterException, any other socket
                                // code GeneralUpdaterException.
                                ThrowExceptionWhenRetryIsNotAllow(socketException, ex);
                            }
                        }
                    }

                    // Bare throw keeps the original stack trace.
                    throw;
                }
            }
        }

        private static void ThrowExceptionWhenRetryIsNotAllow(SocketException socketException, Exception ex)
        {
            if (socketException.SocketErrorCode == SocketError.OperationAborted)
            {
                throw new TimeOutUpdaterException("EnterInBootLoadMode");
            }
            else
            {
                throw new GeneralUpdaterException("EnterInBootLoadMode", ex.InnerException);
            }
        }

        private async Task RetrySend(CancellationToken cancellationToken, Exception ex)
        {
            // With MaxRetry = 1 the first timeout waits and retries, and the second throws.
            _numberOfRetry++;

            if (_numberOfRetry > MaxRetry)
            {
                throw new GeneralUpdaterException("EnterInBootloadMode", ex.InnerException);
            }

            // The delay honours the token, so cancelling during the pause throws
            // TaskCanceledException.
            await Task.Delay(500, cancellationToken);
        }
    }
}
