using System.ServiceModel;

namespace KactusDiscovery
{
	/// <summary>
	/// Opens a session channel of T to the application server at net.tcp://servidor:puerto/KNmUtnomWCF.
	/// </summary>
	public class ServiceWrapper<T>
	{
		public T Channel { get; private set; }

		public ServiceWrapper(string servidor, string puerto)
		{
			ChannelFactory<T> factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None),
				new EndpointAddress("net.tcp://" + servidor + ":" + puerto + "/KNmUtnomWCF"));
			Channel = factory.CreateChannel();
		}
	}
}
