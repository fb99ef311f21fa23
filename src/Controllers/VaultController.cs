/*
 * Serves four admin pages that show vault data from an API reached through VaultHelper. Each
 * action reads the admin token and merchant id from session and redirects to Home/Index, carrying
 * the merchant id, when the token is empty or model binding failed. Otherwise it completes the
 * bound request model and awaits the helper. Index lists vaults, while Fields, Masks and Users all
 * call VaultGetByIdAPI, sending different info strings. Masks and Users then narrow the result to
 * one field before storing it in a ViewBag entry that their views read.
 */
using TokenVaultManagement.Helper;
using TokenVaultManagement.ViewModels.Vault;
using Microsoft.AspNetCore.Mvc;
using Microsoft.IdentityModel.Tokens;
using System;
using System.Linq;
using System.Net.Http.Json;

namespace TokenVaultManagement.Controllers
{
    public class VaultController : Controller
    {
        private readonly IConfiguration _configuration;
        private readonly IWebHostEnvironment _webHostEnvironment;
        private readonly VaultHelper vaultHelper;
        public VaultController(IWebHostEnvironment webHostEnvironment, IConfiguration configuration, ILogger<VaultController> logger)
        {
            _configuration = configuration;
            _webHostEnvironment = webHostEnvironment;
            // The helper is built here from the injected configuration and environment instead of
            // being resolved from dependency injection, so each controller instance gets its own
            // helper.
            vaultHelper = new VaultHelper(_configuration, _webHostEnvironment);
        }

        public async Task<IActionResult> Index(VaultListModel vaultList)
        {
            string accessToken = HttpContext.Session.GetString("AdminToken");
            string merchantId = HttpContext.Session.GetString("MerchantId");
            if (!ModelState.IsValid || string.IsNullOrEmpty(accessToken))
                return RedirectToAction("Index", "Home", new { merchantId });
            vaultList.token = accessToken;
            // If MerchantId is absent from session or is not an integer, TryParse fails and
            // Merchant_id keeps whatever value model binding gave it.
            if (int.TryParse(merchantId, out int id))
                vaultList.Merchant_id = id;
            var vaultListResponse = await vaultHelper.VaultListAPI(vaultList);
            // A response code of 0 is taken as success. On any other code, or a null response,
            // the same view is returned without ViewBag.vaultList, so the view must handle that
            // entry being absent.
            if (vaultListResponse != null && vaultListResponse.r == 0)
            {
                ViewBag.vaultList = vaultListResponse;
                return View();
            }
            return View();
        }

        public async Task<IActionResult> Fields(VaultGetByIdModel vaultGetById)
        {
            string accessToken = HttpContext.Session.GetString("AdminToken");
            string merchantId = HttpContext.Session.GetString("MerchantId");
            vaultGetById.token = accessToken;
            // Setting token and info before the ModelState check cannot change its result, because
            // validation already ran during model binding. The info string is the only request
            // difference between Fields, Masks and Users.
            vaultGetById.info = "INFO FIELDS";
            if (!ModelState.IsValid || string.IsNullOrEmpty(accessToken))
                return RedirectToAction("Index", "Home", new { merchantId });
            if (int.TryParse(merchantId, out int id))
                vaultGetById.Merchant_id = id;
            var fieldListResponse = await vaultHelper.VaultGetByIdAPI(vaultGetById);
            // Same success rule as Index: ViewBag.fieldList is set only when the response exists
            // and its code is 0.
            if (fieldListResponse != null && fieldListResponse.r == 0)
            {
                ViewBag.fieldList = fieldListResponse;
                return View();
            }
            return View();
        }

        public async Task<IActionResult> Masks(VaultGetByIdModel vaultGetById)
        {
            string accessToken = HttpContext.Session.GetString("AdminToken");
            string merchantId = HttpContext.Session.GetString("MerchantId");
            vaultGetById.token = accessToken;
            vaultGetById.info = "INFO FIELDS MASKS";
            if (!ModelState.IsValid || string.IsNullOrEmpty(accessToken))
                return RedirectToAction("Index", "Home", new { merchantId });
            if (int.TryParse(merchantId, out int id))
                vaultGetById.Merchant_id = id;

            var maskListResponse = await vaultHelper.VaultGetByIdAPI(vaultGetById);

            if (maskListResponse != null && maskListResponse.r == 0)
            {
                // Keeps only fields whose id equals the requested field_id. For example, ids 3, 7
                // and 9 with field_id 7 leave one entry, and no match leaves an empty list. A null
                // fields list stays null because of the ?. operator.
                var filteredFields = maskListResponse.fields?.Where(field => field.id == vaultGetById.field_id).ToList();
                // A new response object copies r, m and info unchanged, so the view receives the
                // same shape as the API result with only the narrowed fields list.
                var filteredMaskListResponse = new VaultGetByIdResponse
                {
                    r = maskListResponse.r,
                    m = maskListResponse.m,
                    info = maskListResponse.info,
                    fields = filteredFields
                };
                ViewBag.maskList = filteredMaskListResponse;
                return View();
            }
            return View();
        }

        public async Task<IActionResult> Users(VaultGetByIdModel vaultGetById)
        {
            string accessToken = HttpContext.Session.GetString("AdminToken");
            string merchantId = HttpContext.Session.GetString("MerchantId");
            vaultGetById.token = accessToken;
            vaultGetById.info = "INFO FIELDS USERS";
            if (!ModelState.IsValid || string.IsNullOrEmpty(accessToken))
                return RedirectToAction("Index", "Home", new { merchantId });
            if (int.TryParse(merchantId, out int id))
                vaultGetById.Merchant_id = id;

            var userListResponse = await vaultHelper.VaultGetByIdAPI(vaultGetById);

            if (userListResponse != null && userListResponse.r == 0)
            {
                // Same filter as in Masks. The only difference is that the result is stored under
                // ViewBag.userList instead of ViewBag.maskList.
                var filteredFields = userListResponse.fields?.Where(field => field.id == vaultGetById.field_id).ToList();
                var filteredUserListResponse = new VaultGetByIdResponse
                {
                    r = userListResponse.r,
                    m = userListResponse.m,
                    info = userListResponse.info,
                    fields = filteredFields
                };
                ViewBag.userList = filteredUserListResponse;
                return View();
            }
            return View();
        }

    }
}
