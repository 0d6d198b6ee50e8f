/*
 * Requests help content for a named screen by posting the user and screen to /help/get. Any
 * failure, network or otherwise, is swallowed and turned into an empty HelpResponse, so callers
 * never receive null.
 */
using System.Threading.Tasks;
using System.Net;

using Shared.WebApi.Base;
using Shared.Setup.Config;
using AirServices.DTO.Requests;
using AirServices.DTO.Responses;

namespace Shared.WebApi
{
    public class WebApiHelp : WebApiClient
    {
        public delegate void OnHelpCompleteHandler(HelpRequest request, HelpResponse response);
        public event OnHelpCompleteHandler OnHelpComplete;

        private static double timeoutMillis = 30000;

        public WebApiHelp() : base(timeoutMillis, 60)
        {
        }

        public async Task<HelpResponse> Get(User user, string screen)
        {
            HelpRequest request = null;
            HelpResponse response = null;
            try
            {
                request = new HelpRequest()
                {
                    User = user,
                    Screen = screen
                };
                string uri = url + "/help/get";
                response = await Post<HelpResponse>(uri, request);
            }
            catch (WebException)
            {
            }
            catch (System.Exception)
            {
            }
            // Both catch blocks do nothing, so a failure shows only here, as a fresh response with
            // default fields.
            if (response == null)
            {
                response = new HelpResponse();
            }
            return response;
        }
    }
}
