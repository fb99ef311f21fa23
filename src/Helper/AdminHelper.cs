/*
 * Posts new admin records to the remote API's "/admin/add" endpoint and parses the JSON reply into
 * an AdminAddResponse. AdminAddAPI sends the token and the user list as two form fields. Any
 * failure while sending or reading is written to the console and returns null.
 */
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using System.Text.Json;
using TokenVaultManagement.ViewModels.Admin;

namespace TokenVaultManagement.Helper
{
    public class AdminHelper
    {
        private readonly IWebHostEnvironment _hostingEnvironment;
        private readonly IConfiguration _config;

        public AdminHelper(IConfiguration configuration, IWebHostEnvironment hostEnvironment)
        {
            _config = configuration;
            _hostingEnvironment = hostEnvironment;
        }

        #region AdminAPI
        public async Task<AdminAddResponse> AdminAddAPI(AdminAddModel adminAddModel)
        {
            AdminAddResponse res = new AdminAddResponse();

            Dictionary<string, string> value = new Dictionary<string, string>();
            value.Add("token", adminAddModel.Token);
            // The whole user list is sent as one JSON string inside a form field, serialized with
            // System.Text.Json, while the reply is read with Newtonsoft.Json. No naming policy is
            // set, so properties such as uid and roles keep their declared names.
            value.Add("user", System.Text.Json.JsonSerializer.Serialize(adminAddModel.user));

            using (var httpClient = new HttpClient())
            {
                var content = new FormUrlEncodedContent(value);
                try
                {
                    using (var response = await httpClient.PostAsync(_config.GetValue<string>("SelleDexAdminAPI") + "/admin/add", content))
                    {
                        var apiResponse = await response.Content.ReadAsStringAsync();
                        res = JsonConvert.DeserializeObject<AdminAddResponse>(apiResponse);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    return null;
                }
            }

            return res;
        }
        #endregion
    }
}
