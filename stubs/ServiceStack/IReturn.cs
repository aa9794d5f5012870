// Stand-in for ServiceStack's IReturn<T> (ServiceStack.Interfaces is not served here): see README.md.
namespace ServiceStack
{
    /// <summary>A request DTO whose answer is read as TResponse.</summary>
    public interface IReturn<TResponse>
    {
    }
}
