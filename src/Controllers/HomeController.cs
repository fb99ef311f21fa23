/*
 * Serves the admin home, login, privacy and error pages, and keeps the signed-in state in session.
 * LoginAction stores the token returned by the account helper under "AdminToken". Index reads that
 * token back, asks the merchant helper for the merchant list, and records the selected merchant id
 * and the list as JSON in session for later requests. Index therefore depends on a successful
 * login earlier in the same session.
 */
using System.Diagnostics;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using TokenVaultManagement.Models;
using TokenVaultManagement.Helper;
using TokenVaultManagement.ViewModels.Merchant;
using Newtonsoft.Json;

namespace TokenVaultManagement.Controllers
{
    public class HomeController : Controller
    {
        private readonly ILogger<HomeController> _logger;
        private readonly IConfiguration _configuration;
        private readonly IWebHostEnvironment _webHostEnvironment;
        /// <summary>
        /// Built once per controller instance from the injected configuration and environment, and
        /// shared by every action.
        /// </summary>
        private readonly MerchantHelper merchantHelper;

        public HomeController(IWebHostEnvironment webHostEnvironment, IConfiguration configuration, ILogger<HomeController> logger)
        {
            _logger = logger;
            _configuration = configuration;
            _webHostEnvironment = webHostEnvironment;
            merchantHelper = new(_configuration, _webHostEnvironment);
        }

        [HttpGet]
        public async Task<IActionResult> Index(int merchantId)
        {
            // Null when no login has stored a token yet; the value is passed on unchanged and the
            // remote service answers as it sees fit.
            string token = HttpContext.Session.GetString("AdminToken");
            MerchantListModel merchantListModel = new MerchantListModel
            {
                Token = token
            };
            MerchantListResponse merchantListResponse = await merchantHelper.MerchantListAPI(merchantListModel);
            if (merchantListResponse != null)
            {
                // The service signals success with r equal to 0; any other value renders the
                // page without a merchant list.
                if (merchantListResponse.r == 0)
                {
                    ViewBag.merchantList = merchantListResponse;
                    // An explicit merchant id from the query wins: it replaces the session value
                    // and the view returns before "MerchantList" is written, so the stored list
                    // keeps whatever an earlier request put there.
                    if (merchantId != 0)
                    {
                        HttpContext.Session.SetString("MerchantId", merchantId.ToString());
                        Console.WriteLine("MerchantId: " +  merchantId.ToString());
                        return View();
                    }

                    int merchant_id;
                    // With no id in the request, the first listed merchant becomes the default,
                    // e.g. merchants with ids 7 and 9 store "7"; an empty list falls back to 1.
                    if (merchantListResponse.merchants.Count > 0 && merchantId == 0)
                    {
                        merchant_id = merchantListResponse.merchants[0].merchant_id.Value;
                    }
                    else
                    {
                        merchant_id = 1;
                    }

                    HttpContext.Session.SetString("MerchantId", merchant_id.ToString());
                    string merchantList = JsonConvert.SerializeObject(merchantListResponse.merchants);
                    HttpContext.Session.SetString("MerchantList", merchantList);
                    Console.WriteLine("MerchantId: " + merchantId.ToString());
                    return View();
                }
            }
            // Reached when the list call returned null or r was non-zero; no ViewBag list is set
            // and session is left as it was.
            return View();
        }

        [HttpGet]
        public IActionResult Login()
        {
            return View();
        }

        [HttpPost]
        public async Task<IActionResult> LoginAction(ViewModels.Account.LoginModel loginModel)
        {
            AccountHelper accountHelper = new(_configuration, _webHostEnvironment);
            ViewModels.Account.LoginResponse response = await accountHelper.LoginAPI(loginModel);

            if (response != null)
            {
                // A "0" result alone is not enough: nothing is stored unless a token also came
                // back, and the user is sent back to the login page instead.
                if (response.R == "0" && response.Token != null)
                {
                    HttpContext.Session.SetString("AdminToken", response.Token);
                    return RedirectToAction("Index", "Home");
                }
            }
            
            return RedirectToAction("Login", "Home");

        }

        public IActionResult Privacy()
        {
            return View();
        }

        [ResponseCache(Duration = 0, Location = ResponseCacheLocation.None, NoStore = true)]
        public IActionResult Error()
        {
            // Prefers the current diagnostic activity id and falls back to the request's trace
            // identifier when no activity is running.
            return View(new ErrorViewModel { RequestId = Activity.Current?.Id ?? HttpContext.TraceIdentifier });
        }
    }
}
