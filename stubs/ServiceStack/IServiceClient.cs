// Stand-in for ServiceStack's client interface (ServiceStack.Client is not served here): see README.md.
namespace ServiceStack
{
    public interface IServiceClient
    {
        TResponse Post<TResponse>(IReturn<TResponse> requestDto);
    }
}
