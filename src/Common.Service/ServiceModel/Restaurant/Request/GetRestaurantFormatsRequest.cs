/*
 * Four ServiceStack request DTOs for restaurant formats: a filtered list, a filtered count, an
 * add-or-update of a single format, and a delete of several formats. All four declare
 * RestaurantFormatsResponse as their reply type through IReturn, so typed clients get that type
 * back.
 */
using Common.Model;
using Common.Model.Filter;
using Common.Service.ServiceModel.Restaurant.Response;
using ServiceStack;

namespace Common.Service.ServiceModel.Restaurant.Request
{
    [System.Serializable]
    public class GetRestaurantFormatsRequest : IReturn<RestaurantFormatsResponse>
    {
        public RestaurantFormatsFilter Filter { get; set; }

        /// <summary>
        /// The empty constructor leaves Filter null. The other overload sets it in one step.
        /// </summary>
        public GetRestaurantFormatsRequest()
        {
        }

        public GetRestaurantFormatsRequest(RestaurantFormatsFilter filter)
        {
            Filter = filter;
        }
    }

    [System.Serializable]
    public class GetRestaurantFormatsCountRequest : IReturn<RestaurantFormatsResponse>
    {
        public RestaurantFormatsFilter Filter { get; set; }

        public GetRestaurantFormatsCountRequest()
        {
        }

        public GetRestaurantFormatsCountRequest(RestaurantFormatsFilter filter)
        {
            Filter = filter;
        }
    }

    [System.Serializable]
    public class AddOrUpdateRestaurantFormatRequest : IReturn<RestaurantFormatsResponse>
    {
        public RestaurantFormatModel Format { get; set; }

        public AddOrUpdateRestaurantFormatRequest()
        {
        }

        public AddOrUpdateRestaurantFormatRequest(RestaurantFormatModel format)
        {
            Format = format;
        }
    }

    [System.Serializable]
    public class DeleteRestaurantFormatsRequest : IReturn<RestaurantFormatsResponse>
    {
        /// <summary>
        /// Formats carries whole models rather than only their keys. The array is stored exactly as
        /// passed, including null or empty.
        /// </summary>
        public RestaurantFormatModel[] Formats { get; set; }

        public DeleteRestaurantFormatsRequest()
        {
        }

        public DeleteRestaurantFormatsRequest(RestaurantFormatModel[] formats)
        {
            Formats = formats;
        }
    }
}
