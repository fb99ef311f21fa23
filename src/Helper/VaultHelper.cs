/*
 * Queries vault records for a merchant from the admin service. Unlike the merchant and user
 * helpers, it sends the token in a bearer Authorization header rather than a form field. It also
 * calls EnsureSuccessStatusCode, so any non-success status throws inside the try, and the method
 * returns null just as it does for network or parsing failures. Both methods post to the same
 * "/v2/vault/get" path and differ only in the fields they send and the model the reply is parsed
 * into.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.AspNetCore.Authorization;
using System.Net.Http.Headers;
using System.Net.Http;
using Newtonsoft.Json;
using TokenVaultManagement.ViewModels.Vault;

namespace TokenVaultManagement.Helper
{
    public class VaultHelper
    {
        private readonly IWebHostEnvironment _hostingEnvironment;
        private readonly IConfiguration _config;

        public VaultHelper(IConfiguration configuration, IWebHostEnvironment hostEnvironment)
        {
            _config = configuration;
            _hostingEnvironment = hostEnvironment;
        }

        [Authorize]
        public async Task<VaultListResponse> VaultListAPI(VaultListModel vaultListModel)
        {
            VaultListResponse r = new VaultListResponse();

            // Only the merchant id is sent, under the key "Merchant_id" spelled with a capital M.
            var values = new Dictionary<string, string>
            {
                 { "Merchant_id", vaultListModel.Merchant_id.ToString() }
            };

            using (var client = new HttpClient())
            {
                try
                {
                    using var httpRequestMessage = new HttpRequestMessage(HttpMethod.Post, _config.GetValue<string>("SelleDexAdminAPI") + "/v2/vault/get");
                    // The token travels in the header, so the form body carries no token field.
                    httpRequestMessage.Headers.Add("Authorization", "Bearer " + vaultListModel.token);

                    httpRequestMessage.Content = new FormUrlEncodedContent(values);


                    using HttpResponseMessage httpResponse = await client.SendAsync(httpRequestMessage);
                    // Throws HttpRequestException for a non-success status; the catch below turns
                    // that into null before the body is read.
                    httpResponse.EnsureSuccessStatusCode();

                    var responseBody = await httpResponse.Content.ReadAsStringAsync();
                    r = JsonConvert.DeserializeObject<VaultListResponse>(responseBody);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    return null;
                }

            }

            return r;

        }

        [Authorize]
        public async Task<VaultGetByIdResponse> VaultGetByIdAPI(VaultGetByIdModel vaultGetById)
        {
            VaultGetByIdResponse r = new VaultGetByIdResponse();

            // Same endpoint as VaultListAPI; id and info are the only extra fields, and info is
            // sent exactly as given.
            var values = new Dictionary<string, string>
            {
                 { "Merchant_id", vaultGetById.Merchant_id.ToString() },
                 { "id", vaultGetById.id.ToString() },
                 { "info", vaultGetById.info }
            };

            using (var client = new HttpClient())
            {
                try
                {
                    using var httpRequestMessage = new HttpRequestMessage(HttpMethod.Post, _config.GetValue<string>("SelleDexAdminAPI") + "/v2/vault/get");
                    httpRequestMessage.Headers.Add("Authorization", "Bearer " + vaultGetById.token);

                    httpRequestMessage.Content = new FormUrlEncodedContent(values);


                    using HttpResponseMessage httpResponse = await client.SendAsync(httpRequestMessage);
                    httpResponse.EnsureSuccessStatusCode();

                    var responseBody = await httpResponse.Content.ReadAsStringAsync();
                    // A success body that does not parse as VaultGetByIdResponse still throws here
                    // and yields null.
                    r = JsonConvert.DeserializeObject<VaultGetByIdResponse>(responseBody);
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
