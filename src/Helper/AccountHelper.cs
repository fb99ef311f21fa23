/*
 * Posts the login form to the remote API and turns its JSON reply into a LoginResponse. LoginAPI
 * builds a form-encoded body from the username, the password and the first permission flag, sends
 * it to the configured base address plus "/", and reads the reply with Newtonsoft.Json. An
 * exception thrown while sending or reading is written to the console and yields null, so callers
 * must check for null as well as for the reply's own fields.
 */
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using TokenVaultManagement.ViewModels;
using TokenVaultManagement.ViewModels.Account;
using TokenVaultManagement.ViewModels.Admin;
using TokenVaultManagement.ViewModels.Merchant;
using TokenVaultManagement.ViewModels.User;

namespace TokenVaultManagement.Helper
{
    /// <summary>
    /// Wraps the login call to the remote member API. The base address comes from the
    /// SelleDexAdminAPI configuration key.
    /// </summary>
    public class AccountHelper
    {
        private readonly IWebHostEnvironment _hostingEnvironment;
        private readonly IConfiguration _config;

        public AccountHelper(IConfiguration configuration, IWebHostEnvironment hostEnvironment)
        {
            _config = configuration;
            _hostingEnvironment = hostEnvironment;
        }

        #region AccountsAPI
        //登入
        public async Task<LoginResponse> LoginAPI(LoginModel loginModel)
        {
            LoginResponse res = new LoginResponse();
            using (var httpClient = new HttpClient())
            {
                // Only the first element of ReqPermFlag is sent, under the key "reqPermFlag[0]",
                // and any later elements are dropped. An empty array throws
                // IndexOutOfRangeException here, outside the try, so that error reaches the caller
                // instead of becoming null.
                KeyValuePair<string, string>[] keyValues = new KeyValuePair<string, string>[] {
                    new ("username",loginModel.Username),
                    new ("pwd",loginModel.Pwd),
                    new ("reqPermFlag[0]",loginModel.ReqPermFlag[0])
                };

                var content = new FormUrlEncodedContent(keyValues);
                try
                {
                    using (var response = await httpClient.PostAsync(_config.GetValue<string>("SelleDexAdminAPI") + "/", content))
                    {

                        var apiResponse = await response.Content.ReadAsStringAsync();
                        // The HTTP status is not checked, so whatever body arrives is
                        // deserialized. A body that is not valid JSON throws, and the catch below
                        // turns that into null.
                        res = JsonConvert.DeserializeObject<LoginResponse>(apiResponse);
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
