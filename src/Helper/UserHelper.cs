/*
 * Sends user management requests (add, list, get) to the admin service and parses the JSON
 * replies. Each method posts form fields, starting with the caller's token, to the configured base
 * address plus a path, using a short-lived HttpClient. The body is deserialized with
 * Newtonsoft.Json, and the method returns null after logging any exception. HTTP status codes are
 * not checked, so an error body that parses is returned like any other.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using System.Text.Json;
using TokenVaultManagement.ViewModels.User;
using Newtonsoft.Json;

namespace TokenVaultManagement.Helper
{
    public class UserHelper
    {
        private readonly IWebHostEnvironment _hostingEnvironment;
        private readonly IConfiguration _config;

        public UserHelper(IConfiguration configuration, IWebHostEnvironment hostEnvironment)
        {
            _config = configuration;
            _hostingEnvironment = hostEnvironment;
        }

        public async Task<UserAddResponse> UserAddAPI(UserAddModel userAddModel)
        {

            // Replaced by the parsed reply on success; the exception path returns null, so this
            // empty instance is never returned.
            UserAddResponse r = new UserAddResponse();
            // The data object is serialized with System.Text.Json into one form field, while the
            // reply is parsed with Newtonsoft.Json.
            var values = new Dictionary<string, string>{
                { "token", userAddModel.Token },
                { "data", System.Text.Json.JsonSerializer.Serialize(userAddModel.data) }
            };

            using (var client = new HttpClient())
            {
                var content = new FormUrlEncodedContent(values);
                try
                {
                    using (var response = await client.PostAsync(_config.GetValue<string>("SelleDexAdminAPI") + "/user/add", content))
                    {
                        string responseBody = await response.Content.ReadAsStringAsync();
                        r = JsonConvert.DeserializeObject<UserAddResponse>(responseBody);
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

        public async Task<UserListResponse> UserListAPI(UserListModel userListModel)
        {
            UserListResponse r = new UserListResponse();

            using (var client = new HttpClient())
            {
                // The query is sent as given, next to fixed JSON strings for fields and types that
                // every list request repeats; only query, start and end vary with the model.
                var values = new List<KeyValuePair<string, string>>
                {
                     new KeyValuePair<string, string>("token", userListModel.Token),
                     new KeyValuePair<string, string>("query", userListModel.Query),
                     new KeyValuePair<string, string>("fields", "[\"user.enabled\",\"user.creation_date\"]"),
                     new KeyValuePair<string, string>("types", "{\"inc\":[\"all\"]}"),
                     new KeyValuePair<string, string>("start", userListModel.Start.ToString()),
                     new KeyValuePair<string, string>("end", userListModel.End.ToString())
                };

                var content = new FormUrlEncodedContent(values);
                try
                {
                    using (var response = await client.PostAsync(_config.GetValue<string>("SelleDexAdminAPI") + "/user/list", content))
                    {
                        string responseBody = await response.Content.ReadAsStringAsync();
                        // The reply is parsed without being echoed to the console, unlike in
                        // UserGetAPI.
                        r = JsonConvert.DeserializeObject<UserListResponse>(responseBody);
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

        public async Task<UserGetResponse> UserGetAPI(UserGetModel userGetModel)
        {
            UserGetResponse r = new UserGetResponse();

            using (var client = new HttpClient())
            {
                var values = new List<KeyValuePair<string, string>>
                {
                     new KeyValuePair<string, string>("token", userGetModel.Token),
                     new KeyValuePair<string, string>("uid", userGetModel.Uid.ToString()),
                };

                var content = new FormUrlEncodedContent(values);
                try
                {
                    using (var response = await client.PostAsync(_config.GetValue<string>("SelleDexAdminAPI") + "/user/get", content))
                    {
                        string responseBody = await response.Content.ReadAsStringAsync();
                        // The raw body is logged before parsing, so a malformed reply shows in the
                        // console even though the method then returns null.
                        Console.WriteLine(responseBody);
                        r = JsonConvert.DeserializeObject<UserGetResponse>(responseBody);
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

    }
}
