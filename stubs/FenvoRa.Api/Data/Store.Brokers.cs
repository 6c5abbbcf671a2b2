/*
 * The broker servers. Each keeps the state of its link to its trading server: the stand-in has no
 * trading server, so a link made on create or edit turns from Connecting to Connected by itself a
 * moment later (see BrokerServersController).
 */
using FenvoRa.Application.Shared;
using FenvoRa.Domain.Shared.Enums;

namespace FenvoRa.Api.Data
{
    public partial class Store
    {
        public List<BrokerServer> BrokerServers { get; } = [];

        public BrokerServer FindBrokerServer(string id) => BrokerServers.FirstOrDefault(b => b.Id.ToString() == id);
    }

    public class BrokerServer
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public string Title { get; set; }
        public BrokerType Type { get; set; }
        public string Address { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }
        public BrokerServerStatus Status { get; set; }

        /// <summary>
        /// Counts the links made, so a link that was replaced by a newer one does not complete.
        /// </summary>
        public int Link { get; set; }

        public BrokerServerItem ToItem() => new()
        {
            Id = Id, Title = Title, Type = Type, Address = Address, Login = Login, Status = Status
        };
    }
}
