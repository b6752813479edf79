using System.Net.NetworkInformation;
using System.Threading.Tasks;
namespace UpgradeLibrary.Interfaces
{
    public interface IPingTool
    {
        /// <summary>
        /// Returns a task that completes when the ping reply arrives.
        /// </summary>
        Task<PingReply> Execute(string ipToPing, params string[] arguments);
    }
}
