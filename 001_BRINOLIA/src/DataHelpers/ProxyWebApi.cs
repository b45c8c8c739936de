/*
 * Client-side wrapper for a remote HTTP JSON API that covers sign-in, registration, rankings,
 * groups, tournaments, payments, phone verification and password reset. Every async method builds
 * a URL from urlBase plus a route and query string. It sends the request through the one
 * HttpClient made in the constructor and deserializes the body with Newtonsoft.Json into a
 * ResponseResult or ResponseResultWithValue envelope, and any exception becomes a message in that
 * envelope's Errors instead of propagating. Login is the only synchronous method: it uses its own
 * short-lived client with a Basic header built from the stored "Header" preference, and lets
 * exceptions escape. Token methods read "Token" from Xamarin.Essentials Preferences and replace
 * the Authorization default header on the shared client, so that header stays on the client and
 * also goes out with later calls that set none.
 */
using BRINOLIA.Helpers;
using BRINOLIA.Models;
using BRINOLIA.Models.HttpRequest;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace BRINOLIA.DataHelpers
{
    public class ProxyWebApi
    {
        /// <summary>
        /// Reused by every async method for the life of the instance, so its DefaultRequestHeaders
        /// carry over from one call to the next.
        /// </summary>
        private HttpClient client;
        // BRINOLIA_API_URL points the app at another server (the stand-in on this machine).
        public string urlBase = Environment.GetEnvironmentVariable("BRINOLIA_API_URL") ?? "https://webapi.example/WebApiGP/api/";//prod

        public ProxyWebApi()
        {
            client = new HttpClient();
        }


        /// <summary>
        /// Blocks the calling thread on .Result until the server answers. The credentials travel as
        /// escaped path segments of SignIn2, followed by a fixed "/3" segment.
        /// </summary>
        public LoginResponse Login(string userName, string password)
        {
            try
            {
                var headerJson = Preferences.Get("Header", "");
                // The "Header" preference must hold JSON. The non-generic DeserializeObject
                // returns the bare text for a quoted JSON string, so a stored "\"abc\"" yields
                // abc, while an object or array comes back as JSON text.
                var headerJsonToken = JsonConvert.DeserializeObject(headerJson).ToString();


                // This local client shadows the field and is disposed at the end of the block, so
                // the Basic header never lands on the shared client used by the async methods.
                using (HttpClient client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Add("Authorization", "Basic " + headerJsonToken);
                    // EscapeDataString keeps a slash or space from reshaping the path, e.g. "a/b"
                    // becomes "a%2Fb", and a null is sent as an empty segment. GetStringAsync
                    // fails on any non-success status, so only a 2xx body reaches deserialization.
                    var json = client.GetStringAsync(new Uri((urlBase + "SignIn2/" + Uri.EscapeDataString(userName ?? string.Empty) + "/" + Uri.EscapeDataString(password ?? string.Empty) + "/3"))).Result;
                    return JsonConvert.DeserializeObject<LoginResponse>(json);

                }

            }
            catch (Exception e)
            {
                // The exception is logged and then passed on, so callers of Login must catch it
                // themselves. Because the request is awaited through .Result, network and status
                // failures arrive wrapped in an AggregateException.
                Console.WriteLine(e);
                throw e;
            }
        }


        /// <summary>
        /// Sends the user as a JSON body, with field names as Newtonsoft serializes UserDTO by
        /// default. No Authorization header is set here, so whatever the shared client currently
        /// holds is sent.
        /// </summary>
        public async Task<ResponseResultWithValue<Guid>> RegisterUser(UserDTO user)
        {
            // Preset so the catch block has an envelope to record the error on. On success, the
            // server's own envelope replaces it entirely.
            var result = new ResponseResultWithValue<Guid>();
            try
            {
                string url = urlBase + "Security/RegisterUser";
                var response = await client.PostAsync(url, new StringContent(JsonConvert.SerializeObject(user), Encoding.UTF8, "application/json"));
                // Throws HttpRequestException on any non-2xx status, which skips reading the body.
                // The catch turns that into an error entry, so the caller gets a result rather
                // than an exception.
                response.EnsureSuccessStatusCode();
                string jsonString = await response.Content.ReadAsStringAsync();
                result = JsonConvert.DeserializeObject<ResponseResultWithValue<Guid>>(jsonString);
            }
            catch (Exception ex)
            {
                // Only the message text is kept; the exception type and any inner exception are
                // dropped.
                result.Errors.Add(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Parameterless GET. It sets no token itself, but may still carry a Bearer header left on
        /// the shared client by an earlier token call.
        /// </summary>
        public async Task<ResponseResultWithValue<List<Models.GlobalRanking>>> GetGlobalRanking()
        {
            var result = new ResponseResultWithValue<List<Models.GlobalRanking>>();
            try
            {
                string url = urlBase + "Operations/GetGlobalRanking";
                var response = await client.GetAsync(url);
                response.EnsureSuccessStatusCode();
                string jsonString = await response.Content.ReadAsStringAsync();
                result = JsonConvert.DeserializeObject<ResponseResultWithValue<List<Models.GlobalRanking>>>(jsonString);
            }
            catch (Exception ex)
            {
                result.Errors.Add(ex.Message);
            }

            return result;
        }
        /// <summary>
        /// A Guid concatenated into a string uses the hyphenated 36-character form, e.g.
        /// 0f8fad5b-d9cb-469f-a165-70867728950e, which needs no escaping in a query.
        /// </summary>
        public async Task<ResponseResultWithValue<List<Models.GlobalRanking>>> GetGlobalRankingV2(Guid circuitId)
        {
            var result = new ResponseResultWithValue<List<Models.GlobalRanking>>();
            try
            {
                var url = urlBase + "Operations/GetGlobalRankingV2?circuitId=" + circuitId;
                var response = await client.GetAsync(url);
                response.EnsureSuccessStatusCode();
                string jsonString = await response.Content.ReadAsStringAsync();
                result = JsonConvert.DeserializeObject<ResponseResultWithValue<List<Models.GlobalRanking>>>(jsonString);
            }
            catch (Exception ex)
            {
                result.Errors.Add(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Both ids are always sent. Guid.Empty goes out as 00000000-0000-0000-0000-000000000000
        /// rather than being left out, so what an empty id means is up to the server.
        /// </summary>
        public async Task<ResponseResultWithValue<List<GroupsResponse>>> GetGroups(Guid genreId, Guid categoryId)
        {
            var result = new ResponseResultWithValue<List<GroupsResponse>>();
            try
            {
                string url = urlBase + "Operations/GetGroups?genreId=" + genreId + "&categoryId=" + categoryId;
                var response = await client.GetAsync(url);
                response.EnsureSuccessStatusCode();
                string jsonString = await response.Content.ReadAsStringAsync();
                result = JsonConvert.DeserializeObject<ResponseResultWithValue<List<GroupsResponse>>>(jsonString);
            }
            catch (Exception ex)
            {
                result.Errors.Add(ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Same query and return type as GetGroups; the two differ only in the GetVsData route.
        /// </summary>
        public async Task<ResponseResultWithValue<List<GroupsResponse>>> GetVs(Guid genreId, Guid categoryId)
        {
            var result = new ResponseResultWithValue<List<GroupsResponse>>();
            try
            {
                string url = urlBase + "Operations/GetVsData?genreId=" + genreId + "&categoryId=" + categoryId;
                var response = await client.GetAsync(url);
                response.EnsureSuccessStatusCode();
                string jsonString = await response.Content.ReadAsStringAsync();
                result = JsonConvert.DeserializeObject<ResponseResultWithValue<List<GroupsResponse>>>(jsonString);
            }
            catch (Exception ex)
            {
                result.Errors.Add(ex.Message);
            }
            return result;
        }

        /// <summary>
        /// GetGroups with an added circuitId filter; all three ids are sent unconditionally.
        /// </summary>
        public async Task<ResponseResultWithValue<List<GroupsResponse>>> GetGroupsV2(Guid genreId, Guid categoryId, Guid circuitId)
        {
            var result = new ResponseResultWithValue<List<GroupsResponse>>();
            try
            {
                string url = urlBase + "Operations/GetGroupsV2?genreId=" + genreId + "&categoryId=" + categoryId + "&circuitId=" + circuitId;
                var response = await client.GetAsync(url);
                response.EnsureSuccessStatusCode();
                string jsonString = await response.Content.ReadAsStringAsync();
                result = JsonConvert.DeserializeObject<ResponseResultWithValue<List<GroupsResponse>>>(jsonString);
            }
            catch (Exception ex)
            {
                result.Errors.Add(ex.Message);
            }
            return result;
        }
        /// <summary>
        /// GetVs with an added circuitId, aimed at the GetVsDataV2 route.
        /// </summary>
        public async Task<ResponseResultWithValue<List<GroupsResponse>>> GetVsV2(Guid genreId, Guid categoryId, Guid circuitId)
        {
            var result = new ResponseResultWithValue<List<GroupsResponse>>();
            try
            {
                string url = urlBase + "Operations/GetVsDataV2?genreId=" + genreId + "&categoryId=" + categoryId + "&circuitId=" + circuitId;
                var response = await client.GetAsync(url);
                response.EnsureSuccessStatusCode();
                string jsonString = await response.Content.ReadAsStringAsync();
                result = JsonConvert.DeserializeObject<ResponseResultWithValue<List<GroupsResponse>>>(jsonString);
            }
            catch (Exception ex)
            {
                result.Errors.Add(ex.Message);
            }
            return result;
        }

        /// <summary>
        /// The token is read at call time, not cached. If none is stored, the header goes out as
        /// "Bearer " with an empty credential.
        /// </summary>
        public async Task<ResponseResultWithValue<List<PointsByCategory>>> GetOnlyUserInfo(Guid userId)
        {
            var result = new ResponseResultWithValue<List<PointsByCategory>>();
            try
            {
                string url = urlBase + "Security/GetOnlyUserInfo?userId=" + userId;
                var token = Preferences.Get("Token", string.Empty);
                // Remove comes first because Authorization takes a single value. Adding it again
                // on the reused client while an old value is present would throw rather than
                // replace it.
                client.DefaultRequestHeaders.Remove("Authorization");
                client.DefaultRequestHeaders.Add("Authorization", "Bearer " + token);
                var response = await client.GetAsync(url);
                response.EnsureSuccessStatusCode();
                string jsonString = await response.Content.ReadAsStringAsync();
                result = JsonConvert.DeserializeObject<ResponseResultWithValue<List<PointsByCategory>>>(jsonString);
            }
            catch (Exception ex)
            {
                result.Errors.Add(ex.Message);
            }

            return result;
        }


        /// <summary>
        /// Uses the General controller and sends no token of its own.
        /// </summary>
        public async Task<ResponseResultWithValue<List<Category>>> GetCategories(Guid genreId)
        {
            var result = new ResponseResultWithValue<List<Category>>();
            try
            {
                var url = urlBase + "General/GetCategoryList?genreId=" + genreId;
                var response = await client.GetAsync(url);
                response.EnsureSuccessStatusCode();
                string jsonString = await response.Content.ReadAsStringAsync();
                result = JsonConvert.DeserializeObject<ResponseResultWithValue<List<Category>>>(jsonString);
            }
            catch (Exception ex)
            {
                result.Errors.Add(ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Combines the bearer-token step with three id filters in the query string.
        /// </summary>
        public async Task<ResponseResultWithValue<List<HistoryPoints>>> GetHistoryPoints(Guid userId, Guid genreId, Guid categoryId)
        {
            var result = new ResponseResultWithValue<List<HistoryPoints>>();
            try
            {
                string url = urlBase + "Security/GetHistoryPoints?userId=" + userId + "&genreId=" + genreId + "&categoryId=" + categoryId;
                var token = Preferences.Get("Token", string.Empty);
                client.DefaultRequestHeaders.Remove("Authorization");
                client.DefaultRequestHeaders.Add("Authorization", "Bearer " + token);
                var response = await client.GetAsync(url);
                response.EnsureSuccessStatusCode();
                string jsonString = await response.Content.ReadAsStringAsync();
                result = JsonConvert.DeserializeObject<ResponseResultWithValue<List<HistoryPoints>>>(jsonString);
            }
            catch (Exception ex)
            {
                result.Errors.Add(ex.Message);
            }

            return result;
        }


        /// <summary>
        /// The route text is copied verbatim into the URL, so it must keep the server's exact
        /// spelling.
        /// </summary>
        public async Task<ResponseResultWithValue<List<Payment>>> GetTournamenteByPayment(Guid userId)
        {
            var result = new ResponseResultWithValue<List<Payment>>();
            try
            {
                string url = urlBase + "Payment/GetTournamenteByPayment?userId=" + userId;
                var token = Preferences.Get("Token", string.Empty);
                client.DefaultRequestHeaders.Remove("Authorization");
                client.DefaultRequestHeaders.Add("Authorization", "Bearer " + token);
                var response = await client.GetAsync(url);
                response.EnsureSuccessStatusCode();
                string jsonString = await response.Content.ReadAsStringAsync();
                result = JsonConvert.DeserializeObject<ResponseResultWithValue<List<Payment>>>(jsonString);
            }
            catch (Exception ex)
            {
                result.Errors.Add(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Although it creates a payment, it is sent as a GET, with every value in the query string
        /// and a bearer token.
        /// </summary>
        public async Task<ResponseResultWithValue<CheckoutData>> CreatePayment(decimal amount, Guid tournamentId, Guid userId, Guid equipId)
        {
            var result = new ResponseResultWithValue<CheckoutData>();
            try
            {
                // InvariantCulture fixes the decimal separator. For example, 1250.50m is sent as
                // "1250.50" on every device, where a comma-separator culture would have produced
                // "1250,50".
                var url = urlBase + "Payment/CreatePayment?userId=" + userId + "&tournamentId=" + tournamentId + "&amount=" + amount.ToString(CultureInfo.InvariantCulture) + "&equipId=" + equipId;
                var token = Preferences.Get("Token", string.Empty);
                client.DefaultRequestHeaders.Remove("Authorization");
                client.DefaultRequestHeaders.Add("Authorization", "Bearer " + token);
                var response = await client.GetAsync(url);
                response.EnsureSuccessStatusCode();
                string jsonString = await response.Content.ReadAsStringAsync();
                result = JsonConvert.DeserializeObject<ResponseResultWithValue<CheckoutData>>(jsonString);
            }
            catch (Exception ex)
            {
                result.Errors.Add(ex.Message);
            }

            return result;
        }
        /// <summary>
        /// Identical to CreatePayment apart from the CreatePaymentV2 route.
        /// </summary>
        public async Task<ResponseResultWithValue<CheckoutData>> CreatePaymentV2(decimal amount, Guid tournamentId, Guid userId, Guid equipId)
        {
            var result = new ResponseResultWithValue<CheckoutData>();
            try
            {
                var url = urlBase + "Payment/CreatePaymentV2?userId=" + userId + "&tournamentId=" + tournamentId + "&amount=" + amount.ToString(CultureInfo.InvariantCulture) + "&equipId=" + equipId;
                var token = Preferences.Get("Token", string.Empty);
                client.DefaultRequestHeaders.Remove("Authorization");
                client.DefaultRequestHeaders.Add("Authorization", "Bearer " + token);
                var response = await client.GetAsync(url);
                response.EnsureSuccessStatusCode();
                string jsonString = await response.Content.ReadAsStringAsync();
                result = JsonConvert.DeserializeObject<ResponseResultWithValue<CheckoutData>>(jsonString);
            }
            catch (Exception ex)
            {
                result.Errors.Add(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Returns the plain envelope with no value. The code is escaped, so digits pass unchanged
        /// while a space becomes %20.
        /// </summary>
        public async Task<ResponseResult> CellPhoneVerification(Guid userId, string verificationCode)
        {
            var result = new ResponseResult();
            try
            {
                string url = urlBase + "Security/CellPhoneVerification?userId=" + userId + "&verificationCode=" + Uri.EscapeDataString(verificationCode ?? string.Empty);
                var response = await client.GetAsync(url);
                response.EnsureSuccessStatusCode();
                string jsonString = await response.Content.ReadAsStringAsync();
                result = JsonConvert.DeserializeObject<ResponseResult>(jsonString);
            }
            catch (Exception ex)
            {
                result.Errors.Add(ex.Message);
            }

            return result;
        }

        public async Task<ResponseResult> SendCode(Guid userId, string cellPhone)
        {
            var result = new ResponseResult();
            try
            {
                // Escaping matters for a leading plus. "+1 234" is sent as "%2B1%20234"; an
                // unescaped + could be read as a space in a query string.
                string url = urlBase + "Security/SendCode?userId=" + userId + "&cellPhone=" + Uri.EscapeDataString(cellPhone ?? string.Empty);
                var response = await client.GetAsync(url);
                response.EnsureSuccessStatusCode();
                string jsonString = await response.Content.ReadAsStringAsync();
                result = JsonConvert.DeserializeObject<ResponseResult>(jsonString);
            }
            catch (Exception ex)
            {
                result.Errors.Add(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Async counterpart of Login. The credentials go in the query string, no Basic header is
        /// built, and failures land in Errors instead of being thrown.
        /// </summary>
        public async Task<ResponseResultWithValue<UserOnlyInfo>> LogInMobile(string userName, string password)
        {
            var result = new ResponseResultWithValue<UserOnlyInfo>();
            try
            {
                string url = urlBase + "Security/LogInMobile?userName=" + Uri.EscapeDataString(userName ?? string.Empty) + "&password=" + Uri.EscapeDataString(password ?? string.Empty);
                var response = await client.GetAsync(url);
                response.EnsureSuccessStatusCode();
                string jsonString = await response.Content.ReadAsStringAsync();
                result = JsonConvert.DeserializeObject<ResponseResultWithValue<UserOnlyInfo>>(jsonString);
            }
            catch (Exception ex)
            {
                result.Errors.Add(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// A GET carrying the bearer token. The plain envelope reports only success or errors.
        /// </summary>
        public async Task<ResponseResult> DeleteUser(Guid userId)
        {
            var result = new ResponseResult();
            try
            {
                string url = urlBase + "Security/DeleteUser?userId=" + userId;
                var token = Preferences.Get("Token", string.Empty);
                client.DefaultRequestHeaders.Remove("Authorization");
                client.DefaultRequestHeaders.Add("Authorization", "Bearer " + token);
                var response = await client.GetAsync(url);
                response.EnsureSuccessStatusCode();
                string jsonString = await response.Content.ReadAsStringAsync();
                result = JsonConvert.DeserializeObject<ResponseResult>(jsonString);
            }
            catch (Exception ex)
            {
                result.Errors.Add(ex.Message);
            }

            return result;
        }



        /// <summary>
        /// Takes no filters and sets no token; the shared client may still send a header left by an
        /// earlier call.
        /// </summary>
        public async Task<ResponseResultWithValue<List<NextSteps>>> NextSteps()
        {
            var result = new ResponseResultWithValue<List<NextSteps>>();
            try
            {
                string url = urlBase + "Operations/GetNextSteps";
                var response = await client.GetAsync(url);
                response.EnsureSuccessStatusCode();
                string jsonString = await response.Content.ReadAsStringAsync();
                result = JsonConvert.DeserializeObject<ResponseResultWithValue<List<NextSteps>>>(jsonString);
            }
            catch (Exception ex)
            {
                result.Errors.Add(ex.Message);
            }

            return result;
        }

        public async Task<ResponseResultWithValue<GetTournamentInfo>> GetTournamentInfo(Guid circuitId, Guid genreId, Guid categoryId)
        {
            var result = new ResponseResultWithValue<GetTournamentInfo>();
            try
            {
                // Query parameters are matched by name, so sending category before genre does not
                // have to follow the method's parameter order.
                var url = urlBase + "Operations/GetTournamentInfo?circuitId=" + circuitId + "&categoryId=" + categoryId + "&genreId=" + genreId;
                var token = Preferences.Get("Token", string.Empty);
                client.DefaultRequestHeaders.Remove("Authorization");
                client.DefaultRequestHeaders.Add("Authorization", "Bearer " + token);
                var response = await client.GetAsync(url);
                response.EnsureSuccessStatusCode();
                string jsonString = await response.Content.ReadAsStringAsync();
                result = JsonConvert.DeserializeObject<ResponseResultWithValue<GetTournamentInfo>>(jsonString);
            }
            catch (Exception ex)
            {
                result.Errors.Add(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Only the tournament id is sent, together with the bearer token.
        /// </summary>
        public async Task<ResponseResultWithValue<List<GetCoupleData>>> GetCouplesAvailable(Guid tournamentId)
        {
            var result = new ResponseResultWithValue<List<GetCoupleData>>();
            try
            {
                var url = urlBase + "Operations/GetCouplesAvailable?tournamentId=" + tournamentId;
                var token = Preferences.Get("Token", string.Empty);
                client.DefaultRequestHeaders.Remove("Authorization");
                client.DefaultRequestHeaders.Add("Authorization", "Bearer " + token);
                var response = await client.GetAsync(url);
                response.EnsureSuccessStatusCode();
                string jsonString = await response.Content.ReadAsStringAsync();
                result = JsonConvert.DeserializeObject<ResponseResultWithValue<List<GetCoupleData>>>(jsonString);
            }
            catch (Exception ex)
            {
                result.Errors.Add(ex.Message);
            }

            return result;
        }


        /// <summary>
        /// Needs both the tournament and the user id, plus the bearer token.
        /// </summary>
        public async Task<ResponseResultWithValue<GetPaymentInfo>> GetPaymentInfo(Guid tournamentId, Guid userId)
        {
            var result = new ResponseResultWithValue<GetPaymentInfo>();
            try
            {
                var url = urlBase + "Payment/GetPaymentInfo?tournamentId=" + tournamentId + "&userId=" + userId;
                var token = Preferences.Get("Token", string.Empty);
                client.DefaultRequestHeaders.Remove("Authorization");
                client.DefaultRequestHeaders.Add("Authorization", "Bearer " + token);
                var response = await client.GetAsync(url);
                response.EnsureSuccessStatusCode();
                string jsonString = await response.Content.ReadAsStringAsync();
                result = JsonConvert.DeserializeObject<ResponseResultWithValue<GetPaymentInfo>>(jsonString);
            }
            catch (Exception ex)
            {
                result.Errors.Add(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Same genre and category filters as GetGroups, returning FullRanking rows; no token is
        /// set here.
        /// </summary>
        public async Task<ResponseResultWithValue<List<FullRanking>>> GetFullGlobalRankingAsync(Guid genreId, Guid categoryId)
        {
            var result = new ResponseResultWithValue<List<FullRanking>>();
            try
            {
                string url = urlBase + "Operations/GetFullGlobalRanking?genreId=" + genreId + "&categoryId=" + categoryId;
                var response = await client.GetAsync(url);
                response.EnsureSuccessStatusCode();
                string jsonString = await response.Content.ReadAsStringAsync();
                result = JsonConvert.DeserializeObject<ResponseResultWithValue<List<FullRanking>>>(jsonString);
            }
            catch (Exception ex)
            {
                result.Errors.Add(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Both strings are escaped, so an email's @ goes out as %40 and a null is sent as an empty
        /// value.
        /// </summary>
        public async Task<ResponseResultWithValue<GetPasswordReset>> VerificationUserForPasswordReset(string userName, string email)
        {
            var result = new ResponseResultWithValue<GetPasswordReset>();
            try
            {
                string url = urlBase + "Security/VerificationUserForPasswordReset?userName=" + Uri.EscapeDataString(userName ?? string.Empty) + "&email=" + Uri.EscapeDataString(email ?? string.Empty);
                var response = await client.GetAsync(url);
                response.EnsureSuccessStatusCode();
                string jsonString = await response.Content.ReadAsStringAsync();
                result = JsonConvert.DeserializeObject<ResponseResultWithValue<GetPasswordReset>>(jsonString);
            }
            catch (Exception ex)
            {
                result.Errors.Add(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Takes an id and userId pair plus the escaped code, and returns the same GetPasswordReset
        /// type as VerificationUserForPasswordReset.
        /// </summary>
        public async Task<ResponseResultWithValue<GetPasswordReset>> ValidationPasswordReset(Guid id, Guid userId, string verificationCode)
        {
            var result = new ResponseResultWithValue<GetPasswordReset>();
            try
            {
                string url = urlBase + "Security/ValidationPasswordReset?id=" + id + "&userId=" + userId + "&verificationCode=" + Uri.EscapeDataString(verificationCode ?? string.Empty);
                var response = await client.GetAsync(url);
                response.EnsureSuccessStatusCode();
                string jsonString = await response.Content.ReadAsStringAsync();
                result = JsonConvert.DeserializeObject<ResponseResultWithValue<GetPasswordReset>>(jsonString);
            }
            catch (Exception ex)
            {
                result.Errors.Add(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Uses the same id and userId pair as ValidationPasswordReset. The new password is escaped
        /// into the query string, so characters such as &amp; or # cannot cut the URL short.
        /// </summary>
        public async Task<ResponseResult> ChangePassword(Guid id, Guid userId, string password)
        {
            var result = new ResponseResult();
            try
            {
                string url = urlBase + "Security/ChangePassword?id=" + id + "&userId=" + userId + "&password=" + Uri.EscapeDataString(password ?? string.Empty);
                var response = await client.GetAsync(url);
                response.EnsureSuccessStatusCode();
                string jsonString = await response.Content.ReadAsStringAsync();
                result = JsonConvert.DeserializeObject<ResponseResult>(jsonString);
            }
            catch (Exception ex)
            {
                result.Errors.Add(ex.Message);
            }

            return result;
        }









    } // FIN DE LA CALSE PRINCIPAL
} // FIN DEL NAMESPACE
