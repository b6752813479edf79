using System.Net.NetworkInformation;
using System.Threading.Tasks;
using UpgradeLibrary.Interfaces;
namespace UpgradeLibrary.Class
{
    public class PingTool : IPingTool
    {
        public Task<PingReply> Execute(string ipToPing, params string[] arguments)
        {
            var tcs = new TaskCompletionSource<PingReply>();
            // A new Ping per call lets many pings run at once, since one Ping allows only one
            // pending request.
            var pingSender = new Ping();
            
            pingSender.PingCompleted += (sender, e) =>
            {
                tcs.SetResult(e.Reply);
                pingSender.Dispose();
            };

            // The second argument is the user token, not a timeout, so Ping's default timeout
            // applies.
            pingSender.SendAsync(ipToPing , 10);

            return tcs.Task;
        }
    }
}
