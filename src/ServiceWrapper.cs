using System.ServiceModel;

namespace KactusDiscovery
{
    // WCF client of contract T: the client endpoint named in the program's config file, at the given address.
    public class ServiceWrapper<T> : ClientBase<T> where T : class
    {
        public ServiceWrapper(string endpointConfigurationName, string remoteAddress)
            : base(endpointConfigurationName, remoteAddress)
        {
        }

        public new T Channel
        {
            get { return base.Channel; }
        }
    }
}
