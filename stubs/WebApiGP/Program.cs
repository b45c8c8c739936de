// Stand-in for the app's backend web API: serves under /WebApiGP/api/ the endpoints that the
// app's pages reach through ProxyWebApi, on its own data (Store). Started by the README's start
// command on http://127.0.0.1:5080, or in-process by a test on a free loopback port.
using System.Text.Json;
using System.Text.Json.Serialization;

namespace WebApiGP
{
    public class Server : IAsyncDisposable
    {
        static readonly JsonSerializerOptions json = new()
        {
            PropertyNamingPolicy = null,
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull
        };

        readonly WebApplication app;

        public Store Store { get; }

        /// <summary>The address the app's urlBase takes, ending in /WebApiGP/api/.</summary>
        public string ApiUrl => app.Urls.First().TrimEnd('/') + "/WebApiGP/api/";

        Server(WebApplication app, Store store)
        {
            this.app = app;
            Store = store;
        }

        public static async Task Main(string[] args)
        {
            await using var server = await StartAsync(args.FirstOrDefault() ?? "http://127.0.0.1:5080");
            Console.WriteLine($"WebApiGP stand-in listening on {server.ApiUrl}");
            await server.app.WaitForShutdownAsync();
        }

        /// <summary>Starts a server with fresh seed data on the given address (port 0: a free one).</summary>
        public static async Task<Server> StartAsync(string url)
        {
            var builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls(url);
            var app = builder.Build();
            var server = new Server(app, Store.Load());
            server.Map(app.MapGroup("/WebApiGP/api"));
            await app.StartAsync();
            return server;
        }

        public async ValueTask DisposeAsync() => await app.DisposeAsync();

        IResult Answer(Func<object> work)
        {
            lock (Store)
            {
                try
                {
                    return Results.Json(new { Errors = Array.Empty<string>(), Value = work() }, json);
                }
                catch (Refusal refusal)
                {
                    return Results.Json(new { Errors = new[] { refusal.Message } }, json);
                }
            }
        }

        /// <summary>Runs the work for the caller that the Bearer token names; refuses any other caller.</summary>
        IResult Authorized(HttpRequest request, Func<Guid, object> work)
        {
            Guid? caller;
            lock (Store) caller = Store.UserOf(request.Headers.Authorization);
            return caller == null ? Results.Unauthorized() : Answer(() => work(caller.Value));
        }

        void Map(RouteGroupBuilder api)
        {
            var store = Store;

            api.MapPost("/Security/RegisterUser", (User user) => Answer(() => store.Register(user)));
            api.MapGet("/Security/SendCode", (Guid userId, string cellPhone) =>
                Answer(() => { store.SendCode(userId, cellPhone); return null; }));
            api.MapGet("/Security/CellPhoneVerification", (Guid userId, string verificationCode) =>
                Answer(() => { store.VerifyPhone(userId, verificationCode); return null; }));
            api.MapGet("/Security/LogInMobile", (string userName, string password) =>
                Answer(() => { var (id, token) = store.LogIn(userName, password); return new { Id = id, Token = token }; }));
            api.MapGet("/Security/VerificationUserForPasswordReset", (string userName, string email) =>
                Answer(() => { var r = store.StartReset(userName, email); return new { r.Id, r.UserId }; }));
            api.MapGet("/Security/ValidationPasswordReset", (Guid id, Guid userId, string verificationCode) =>
                Answer(() => { var r = store.ValidateReset(id, userId, verificationCode); return new { r.Id, r.UserId }; }));
            api.MapGet("/Security/ChangePassword", (Guid id, Guid userId, string password) =>
                Answer(() => { store.ChangePassword(id, userId, password); return null; }));
            api.MapGet("/Security/DeleteUser", (HttpRequest request, Guid userId) =>
                Authorized(request, caller => { store.DeleteUser(caller, userId); return null; }));
            api.MapGet("/Security/GetOnlyUserInfo", (HttpRequest request, Guid userId) =>
                Authorized(request, _ => store.UserPoints(userId)));
            api.MapGet("/Security/GetHistoryPoints", (HttpRequest request, Guid userId, Guid genreId, Guid categoryId) =>
                Authorized(request, _ => store.History(userId, genreId, categoryId)));

            api.MapGet("/General/GetCategoryList", (Guid genreId) =>
                Answer(() => store.Categories.Where(c => c.GenreId == genreId).ToList()));

            api.MapGet("/Operations/GetGroupsV2", (Guid genreId, Guid categoryId, Guid circuitId) =>
                Answer(() => store.Rounds(circuitId, genreId, categoryId, knockout: false)));
            api.MapGet("/Operations/GetVsDataV2", (Guid genreId, Guid categoryId, Guid circuitId) =>
                Answer(() => store.Rounds(circuitId, genreId, categoryId, knockout: true)));
            api.MapGet("/Operations/GetGlobalRankingV2", (Guid circuitId) =>
                Answer(() => store.StageRanking(circuitId)));
            api.MapGet("/Operations/GetFullGlobalRanking", (Guid genreId, Guid categoryId) =>
                Answer(() => store.FullRanking(genreId, categoryId)));
            api.MapGet("/Operations/GetTournamentInfo", (HttpRequest request, Guid circuitId, Guid categoryId, Guid genreId) =>
                Authorized(request, _ => { var t = store.TournamentInfo(circuitId, genreId, categoryId); return new { t.Id }; }));
            api.MapGet("/Operations/GetCouplesAvailable", (HttpRequest request, Guid tournamentId) =>
                Authorized(request, _ => store.CouplesAvailable(tournamentId)));

            api.MapGet("/Payment/GetPaymentInfo", (HttpRequest request, Guid tournamentId, Guid userId) =>
                Authorized(request, _ =>
                {
                    var paid = store.PaidPayment(tournamentId, userId);
                    return new { IsPaid = paid != null, PaidDate = paid?.PaidDate };
                }));
            api.MapGet("/Payment/CreatePaymentV2", (HttpRequest request, Guid userId, Guid tournamentId, decimal amount, Guid equipId) =>
                Authorized(request, _ =>
                {
                    var payment = store.CreatePayment(userId, tournamentId, amount, equipId);
                    return new { Url = $"{request.Scheme}://{request.Host}/WebApiGP/checkout/{payment.Id}" };
                }));
        }
    }
}
