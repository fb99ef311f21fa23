/*
 * Sends merchant management requests to the admin service and turns its JSON replies into response
 * models. Each method builds form fields that start with the caller's token and posts them with a
 * fresh HttpClient, which is disposed when the call ends. The reply body is deserialized with
 * Newtonsoft.Json, while nested request data is serialized with System.Text.Json. The HTTP status
 * is not checked, so any body that parses becomes the result, and an exception is written to the
 * console and becomes null.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using System.Text.Json;
using TokenVaultManagement.ViewModels.Merchant;
using Newtonsoft.Json;

namespace TokenVaultManagement.Helper
{
    /// <summary>
    /// Wraps the admin service's merchant endpoints. Each call posts a form-encoded body to the
    /// base address in the "SelleDexAdminAPI" setting plus a path. It returns the parsed reply, or
    /// null when sending, reading or parsing throws.
    /// </summary>
    public class MerchantHelper
    {
        private readonly IWebHostEnvironment _hostingEnvironment;
        private readonly IConfiguration _config;

        public MerchantHelper(IConfiguration configuration, IWebHostEnvironment hostEnvironment)
        {
            _config = configuration;
            _hostingEnvironment = hostEnvironment;
        }

        public async Task<MerchantAddResponse> MerchantAddAPI(MerchantAddModel merchantAddModel)
        {

            // Never returned as is: it is overwritten by the deserialized reply, or the exception
            // path returns null instead.
            MerchantAddResponse r = new MerchantAddResponse();
            // The whole data object travels as a single JSON string in the "data" form field,
            // which FormUrlEncodedContent then percent-encodes alongside the token.
            var values = new Dictionary<string, string>{
                { "token", merchantAddModel.Token },
                { "data", System.Text.Json.JsonSerializer.Serialize(merchantAddModel.data) }
            };

            using (var client = new HttpClient())
            {
                var content = new FormUrlEncodedContent(values);
                try
                {
                    // The base address is read from configuration on each call and joined to the
                    // path by plain string concatenation, with no slash handling.
                    using (var response = await client.PostAsync(_config.GetValue<string>("SelleDexAdminAPI") + "/merchant/add", content))
                    {
                        string responseBody = await response.Content.ReadAsStringAsync();
                        // The raw reply is echoed to the console before parsing, so it appears
                        // even when deserialization then throws.
                        Console.WriteLine(responseBody);
                        r = JsonConvert.DeserializeObject<MerchantAddResponse>(responseBody);
                    }
                }
                catch (Exception ex)
                {
                    // Any failure ends here and returns null, whether it comes from connecting,
                    // reading or malformed JSON, so callers must test for null as well as for the
                    // service's own result code.
                    Console.WriteLine(ex);
                    return null;
                }

            }
            return r;

        }

        public async Task<MerchantListResponse> MerchantListAPI(MerchantListModel merchantListModel)
        {
            MerchantListResponse r = new MerchantListResponse();
            using (var client = new HttpClient())
            {
                // Start and End are sent as their ToString text next to the token; this code
                // passes them through without checking them.
                var values = new List<KeyValuePair<string, string>>
                { 
                     new KeyValuePair<string, string>("token", merchantListModel.Token),
                     new KeyValuePair<string, string>("start", merchantListModel.Start.ToString()),
                     new KeyValuePair<string, string>("end", merchantListModel.End.ToString()),
                     
                };

                var content = new FormUrlEncodedContent(values);
                try
                {
                    using (var response = await client.PostAsync(_config.GetValue<string>("SelleDexAdminAPI") + "/merchant/list", content))
                    {
                        string responseBody = await response.Content.ReadAsStringAsync();
                        // Unlike the other methods here, this one does not echo the reply to the
                        // console.
                        r = JsonConvert.DeserializeObject<MerchantListResponse>(responseBody);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    return null;
                }
            }
            return r;
        }

        public async Task<MerchantAdduserResponse> MerchantAdduserAPI(MerchantAdduserModel merchantAdduserModel)
        {
            MerchantAdduserResponse r = new MerchantAdduserResponse();

            // Same shape as MerchantAddAPI: the token plus the serialized data object in one
            // field.
            var values = new Dictionary<string, string>
            {
                { "token", merchantAdduserModel.Token },
                { "data", System.Text.Json.JsonSerializer.Serialize(merchantAdduserModel.data) }
            };

            using (var client = new HttpClient())
            {
                var content = new FormUrlEncodedContent(values);
                try
                {
                    using (var response = await client.PostAsync(_config.GetValue<string>("SelleDexAdminAPI") + "/merchant/adduser", content))
                    {
                        string responseBody = await response.Content.ReadAsStringAsync();
                        Console.WriteLine(responseBody);
                        r = JsonConvert.DeserializeObject<MerchantAdduserResponse>(responseBody);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    return null;
                }

            }
            return r;

        }
        public async Task<MerchantUserModResponse> MerchantUserModAPI(MerchantUserModModel merchantUserModModel)
        {
            MerchantUserModResponse r = new MerchantUserModResponse();

            // Unlike the add calls, the ids and the enabled flag go as separate fields in their
            // ToString form, and only the roles collection is JSON-serialized.
            var values = new Dictionary<string, string>
            {
                { "token", merchantUserModModel.Token },
                { "mid", merchantUserModModel.mid.ToString() },
                { "uid", merchantUserModModel.uid.ToString() },
                { "enabled", merchantUserModModel.enabled.ToString() },
                { "roles", System.Text.Json.JsonSerializer.Serialize(merchantUserModModel.roles) }
            };

            using (var client = new HttpClient())
            {
                var content = new FormUrlEncodedContent(values);
                try
                {
                    using (var response = await client.PostAsync(_config.GetValue<string>("SelleDexAdminAPI") + "/merchant/user/mod", content))
                    {
                        string responseBody = await response.Content.ReadAsStringAsync();
                        Console.WriteLine(responseBody);
                        r = JsonConvert.DeserializeObject<MerchantUserModResponse>(responseBody);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    return null;
                }

            }
            // Null on an exception or when the body deserializes to null; otherwise the service's
            // reply as parsed.
            return r;

        }


    }
}
