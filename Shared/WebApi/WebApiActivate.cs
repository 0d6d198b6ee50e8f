/*
 * Sends activation requests for a user to four /user/ endpoints on the server, with no offline
 * path. Exceptions are swallowed, so a network or parse failure shows only through the returned
 * object. Supplier, Activate and GetIDDescription substitute ActivateResponseRev.NullResponse(),
 * while Configuration passes a null through.
 */
using System;
using System.Threading.Tasks;

using Shared.WebApi.Base;
using Shared.Setup.Config;
using AirServices.DTO.Requests;
using AirServices.DTO.Responses;

namespace Shared.WebApi
{
    public class WebApiActivate : WebApiClient
    {
        private static double timeoutMillis = 5000;

        public WebApiActivate() : base(timeoutMillis, 0)
        {
        }

        public async Task<ActivateResponseRev> Supplier(User user)
        {
            ActivateRequest request = null;
            ActivateResponseRev response = null;
            try
            {
                request = new ActivateRequest() 
                { 
                    User = user
                };
                string uri = url + "/user/supplier";
                response = await Post<ActivateResponseRev>(uri, request);
            }
            catch (Exception)
            {
            }
            // A reply with Status 0 and no message is replaced as well. Status 0 with Message ""
            // becomes NullResponse, while Status 0 with a message is returned as is.
            if (response == null)
                response = ActivateResponseRev.NullResponse();
            else if (response.Status == 0 && string.IsNullOrEmpty(response.Message))
                response = ActivateResponseRev.NullResponse();
            return response;
        }

        public async Task<ActivateResponseRev> Activate(User user)
        {
            ActivateRequest request = null;
            ActivateResponseRev response = null;
            try
            {
                request = new ActivateRequest (){ User = user };
                string uri = url + "/user/activate";
                response = await Post<ActivateResponseRev>(uri, request);
            }
            catch (Exception)
            {
            }
            // Unlike Supplier, any non-null reply is returned unchanged whatever its Status.
            if (response == null)
                response = ActivateResponseRev.NullResponse();
            return response;
        }

        public async Task<ActivateResponseRev> Configuration(User user)
        {
            ActivateRequest request = null;
            ActivateResponseRev response = null;
            try
            {
                request = new ActivateRequest()
                {
                    User = user
                };
                string uri = url + "/user/configuration";
                response = await Post<ActivateResponseRev>(uri, request);
            }
            catch (Exception)
            {
            }
            // There is no substitution here: a failed call returns null, so callers must check
            // before reading Status or Message.
            return response;
        }

        public async Task<ActivateResponseRev> GetIDDescription(User user, string id)
        {
            ActivateRequest request = null;
            ActivateResponseRev response = null;
            try
            {
                // The id travels in the request's Id field alongside the user.
                request = new ActivateRequest() 
                { 
                    User = user,
                    Id = id
                };
                string uri = url + "/user/iddescription";
                response = await Post<ActivateResponseRev>(uri, request);
            }
            catch (Exception)
            {
            }
            if (response == null)
                response = ActivateResponseRev.NullResponse();
            return response;
        }
    }
}
