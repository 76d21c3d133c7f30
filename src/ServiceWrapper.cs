using System.ServiceModel;

namespace KactusDiscovery
{
	/// <summary>
	/// Opens a session channel of T to the application server at net.tcp://valueA:valueB/KNmUtnomWCF,
	/// where valueA is the host and valueB the port.
	/// </summary>
	public class ServiceWrapper<T>
	{
		public T Channel { get; private set; }

		public ServiceWrapper(string valueA, string valueB)
		{
			ChannelFactory<T> factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None),
				new EndpointAddress("net.tcp://" + valueA + ":" + valueB + "/KNmUtnomWCF"));
			Channel = factory.CreateChannel();
		}
	}
}
