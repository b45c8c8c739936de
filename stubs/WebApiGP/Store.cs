// Stand-in for the backend's data: the seed file it ships plus what the app sends (accounts,
// codes, passwords, deletions, payments). Results and rankings are computed from the seeded
// matches and points on each request.
using System.Text.Json;

namespace WebApiGP
{
    public class Genre { public Guid Id { get; set; } public string Name { get; set; } }
    public class Category { public Guid Id { get; set; } public string Name { get; set; } public Guid GenreId { get; set; } }
    public class Stage { public Guid Id { get; set; } public int Number { get; set; } public string Name { get; set; } public DateTime Date { get; set; } }
    public class Tournament { public Guid Id { get; set; } public Guid StageId { get; set; } public Guid CategoryId { get; set; } }
    public class Equip { public Guid Id { get; set; } public Guid TournamentId { get; set; } public int Number { get; set; } public Guid Player1 { get; set; } public Guid? Player2 { get; set; } }
    public class Match { public Guid TournamentId { get; set; } public string Round { get; set; } public bool Knockout { get; set; } public int Equip1 { get; set; } public int Equip2 { get; set; } public int? Games1 { get; set; } public int? Games2 { get; set; } }
    public class StagePoints { public Guid UserId { get; set; } public Guid TournamentId { get; set; } public int Points { get; set; } public string Type { get; set; } }

    public class User
    {
        public Guid Id { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Email { get; set; }
        public string Name { get; set; }
        public string LastName { get; set; }
        public string CellPhone { get; set; }
        public Guid GenreId { get; set; }
        public bool Verified { get; set; }
        public string FullName => Name + " " + LastName;
    }

    public class PasswordReset { public Guid Id { get; set; } public Guid UserId { get; set; } public string Code { get; set; } public bool Validated { get; set; } }
    public class PaymentRecord { public Guid Id { get; set; } public Guid UserId { get; set; } public Guid TournamentId { get; set; } public decimal Amount { get; set; } public Guid EquipId { get; set; } public DateTime? PaidDate { get; set; } }

    /// <summary>
    /// A refusal of the server, carried back to the app as its error message.
    /// </summary>
    public class Refusal : Exception
    {
        public Refusal(string message) : base(message) { }
    }

    public class Store
    {
        public List<Genre> Genres { get; set; }
        public List<Category> Categories { get; set; }
        public List<Stage> Stages { get; set; }
        public List<Tournament> Tournaments { get; set; }
        public List<User> Users { get; set; }
        public List<Equip> Equips { get; set; }
        public List<Match> Matches { get; set; }
        public List<StagePoints> Points { get; set; }

        public List<PasswordReset> Resets { get; } = new();
        public List<PaymentRecord> Payments { get; } = new();
        /// <summary>Every SMS sent, as (phone, code): the SMS stand-in.</summary>
        public List<(string Phone, string Code)> Sms { get; } = new();

        readonly Dictionary<string, Guid> tokens = new();
        readonly Dictionary<Guid, string> phoneCodes = new();
        readonly Random random = new();

        public static Store Load() =>
            JsonSerializer.Deserialize<Store>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")));

        string NewCode(string phone)
        {
            var code = random.Next(100000, 1000000).ToString();
            Sms.Add((phone, code));
            Console.WriteLine($"[sms] {phone}: su código de verificación es {code}");
            return code;
        }

        // Accounts

        public Guid Register(User user)
        {
            if (Users.Any(u => string.Equals(u.UserName, user.UserName, StringComparison.OrdinalIgnoreCase)))
                throw new Refusal("El nombre de usuario ya está registrado.");
            if (Users.Any(u => string.Equals(u.Email, user.Email, StringComparison.OrdinalIgnoreCase)))
                throw new Refusal("El correo electrónico ya está registrado.");
            user.Id = Guid.NewGuid();
            user.Verified = false;
            Users.Add(user);
            return user.Id;
        }

        public void SendCode(Guid userId, string cellPhone)
        {
            var user = Users.FirstOrDefault(u => u.Id == userId) ?? throw new Refusal("El usuario no existe.");
            if (string.IsNullOrWhiteSpace(cellPhone))
                throw new Refusal("Capture su teléfono móvil.");
            user.CellPhone = cellPhone;
            phoneCodes[userId] = NewCode(cellPhone);
        }

        public void VerifyPhone(Guid userId, string code)
        {
            if (!phoneCodes.TryGetValue(userId, out var sent) || sent != code)
                throw new Refusal("El código de verificación es incorrecto.");
            phoneCodes.Remove(userId);
            Users.First(u => u.Id == userId).Verified = true;
        }

        public (Guid Id, string Token) LogIn(string userName, string password)
        {
            var user = Users.FirstOrDefault(u => string.Equals(u.UserName, userName, StringComparison.OrdinalIgnoreCase));
            if (user == null || user.Password != password)
                throw new Refusal("Usuario o contraseña incorrectos.");
            if (!user.Verified)
                throw new Refusal("El usuario no ha validado su teléfono.");
            var token = Guid.NewGuid().ToString("N");
            tokens[token] = user.Id;
            return (user.Id, token);
        }

        /// <summary>The user that a Bearer token belongs to, or null for a missing or unknown one.</summary>
        public Guid? UserOf(string authorization)
        {
            const string prefix = "Bearer ";
            if (authorization == null || !authorization.StartsWith(prefix))
                return null;
            return tokens.TryGetValue(authorization.Substring(prefix.Length).Trim(), out var id) ? id : null;
        }

        public void DeleteUser(Guid caller, Guid userId)
        {
            if (caller != userId)
                throw new Refusal("Solo puede eliminar su propio usuario.");
            Users.RemoveAll(u => u.Id == userId);
            foreach (var token in tokens.Where(t => t.Value == userId).Select(t => t.Key).ToList())
                tokens.Remove(token);
        }

        public PasswordReset StartReset(string userName, string email)
        {
            var user = Users.FirstOrDefault(u => string.Equals(u.UserName, userName, StringComparison.OrdinalIgnoreCase)
                && string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase))
                ?? throw new Refusal("El usuario y el correo electrónico no corresponden a ninguna cuenta.");
            var reset = new PasswordReset { Id = Guid.NewGuid(), UserId = user.Id, Code = NewCode(user.CellPhone) };
            Resets.Add(reset);
            return reset;
        }

        public PasswordReset ValidateReset(Guid id, Guid userId, string code)
        {
            var reset = Resets.FirstOrDefault(r => r.Id == id && r.UserId == userId && r.Code == code)
                ?? throw new Refusal("El código de verificación es incorrecto.");
            reset.Validated = true;
            return reset;
        }

        public void ChangePassword(Guid id, Guid userId, string password)
        {
            var reset = Resets.FirstOrDefault(r => r.Id == id && r.UserId == userId && r.Validated)
                ?? throw new Refusal("La solicitud de cambio de contraseña no es válida.");
            if (string.IsNullOrWhiteSpace(password))
                throw new Refusal("Capture la nueva contraseña.");
            Users.First(u => u.Id == userId).Password = password;
            Resets.Remove(reset);
        }

        // Results

        Tournament FindTournament(Guid circuitId, Guid genreId, Guid categoryId) =>
            Tournaments.FirstOrDefault(t => t.StageId == circuitId && t.CategoryId == categoryId
                && Categories.Any(c => c.Id == categoryId && c.GenreId == genreId));

        string TeamName(Guid tournamentId, int number)
        {
            var equip = Equips.First(e => e.TournamentId == tournamentId && e.Number == number);
            var players = new[] { equip.Player1, equip.Player2 ?? Guid.Empty }
                .Select(id => Users.FirstOrDefault(u => u.Id == id)?.FullName).Where(n => n != null);
            return string.Join(" / ", players);
        }

        /// <summary>
        /// The groups (or knockout rounds) of a tournament in the order they are first played, each
        /// with its matches; the winner is the team with more games, 0 while unplayed.
        /// </summary>
        public List<object> Rounds(Guid circuitId, Guid genreId, Guid categoryId, bool knockout)
        {
            var tournament = FindTournament(circuitId, genreId, categoryId);
            if (tournament == null)
                return new List<object>();
            var matches = Matches.Where(m => m.TournamentId == tournament.Id && m.Knockout == knockout).ToList();
            return matches.Select(m => m.Round).Distinct().Select(round => (object)new
            {
                Name = round,
                GroupData = matches.Where(m => m.Round == round).Select(m =>
                {
                    var played = m.Games1.HasValue && m.Games2.HasValue;
                    return new
                    {
                        EquipNumber1 = m.Equip1,
                        EquipNumber2 = m.Equip2,
                        Estatus = played ? "Jugado" : "Pendiente",
                        Games1 = m.Games1?.ToString() ?? "",
                        Games2 = m.Games2?.ToString() ?? "",
                        Player1 = TeamName(tournament.Id, m.Equip1),
                        Player2 = TeamName(tournament.Id, m.Equip2),
                        Winner = !played ? 0 : m.Games1 > m.Games2 ? 1 : 2
                    };
                }).ToList()
            }).ToList();
        }

        /// <summary>Each player's points in each tournament of one stage.</summary>
        public List<object> StageRanking(Guid circuitId) =>
            (from t in Tournaments.Where(t => t.StageId == circuitId)
             join c in Categories on t.CategoryId equals c.Id
             from g in Points.Where(p => p.TournamentId == t.Id).GroupBy(p => p.UserId)
             let user = Users.FirstOrDefault(u => u.Id == g.Key)
             where user != null
             select (object)new { UserId = user.Id, Name = user.FullName, TotalPoints = g.Sum(p => p.Points), Category = c.Name, GenreId = c.GenreId })
            .ToList();

        /// <summary>
        /// The circuit ranking of one category: points per stage 1-5, the total of every stage
        /// (the final included) and the place, tied totals sharing it.
        /// </summary>
        public List<object> FullRanking(Guid genreId, Guid categoryId)
        {
            if (!Categories.Any(c => c.Id == categoryId && c.GenreId == genreId))
                return new List<object>();
            var stageOf = Tournaments.Where(t => t.CategoryId == categoryId)
                .ToDictionary(t => t.Id, t => Stages.First(s => s.Id == t.StageId).Number);
            var rows = Points.Where(p => stageOf.ContainsKey(p.TournamentId)).GroupBy(p => p.UserId)
                .Select(g => (User: Users.FirstOrDefault(u => u.Id == g.Key),
                    Stage: Enumerable.Range(1, 5).Select(n => g.Where(p => stageOf[p.TournamentId] == n).Sum(p => p.Points)).ToArray(),
                    Total: g.Sum(p => p.Points)))
                .Where(r => r.User != null).OrderByDescending(r => r.Total).ToList();
            var totals = rows.Select(r => r.Total).Distinct().ToList();
            return rows.Select(r => (object)new
            {
                UserId = r.User.Id,
                FullName = r.User.FullName,
                Position = totals.IndexOf(r.Total) + 1,
                TP1 = r.Stage[0], TP2 = r.Stage[1], TP3 = r.Stage[2], TP4 = r.Stage[3], TP5 = r.Stage[4],
                TPF = r.Total
            }).ToList();
        }

        IEnumerable<(StagePoints Points, Category Category, Stage Stage)> PointsOf(Guid userId) =>
            from p in Points.Where(p => p.UserId == userId)
            join t in Tournaments on p.TournamentId equals t.Id
            join c in Categories on t.CategoryId equals c.Id
            join s in Stages on t.StageId equals s.Id
            select (p, c, s);

        /// <summary>A user's points summed by genre and category.</summary>
        public List<object> UserPoints(Guid userId) =>
            PointsOf(userId).GroupBy(x => x.Category).Select(g => (object)new
            {
                Genre = Genres.First(x => x.Id == g.Key.GenreId).Name,
                Category = g.Key.Name,
                Points = g.Sum(x => x.Points.Points),
                genereId = g.Key.GenreId,
                CategoryId = g.Key.Id
            }).ToList();

        public List<object> History(Guid userId, Guid genreId, Guid categoryId) =>
            PointsOf(userId).Where(x => x.Category.Id == categoryId && x.Category.GenreId == genreId)
                .OrderBy(x => x.Stage.Date)
                .Select(x => (object)new
                {
                    CategoryId = categoryId,
                    DateGame = x.Stage.Date,
                    GenreId = genreId,
                    Points = x.Points.Points,
                    Type = x.Stage.Name + " - " + x.Points.Type
                }).ToList();

        // Inscriptions and the billing stand-in

        public Tournament TournamentInfo(Guid circuitId, Guid genreId, Guid categoryId) =>
            FindTournament(circuitId, genreId, categoryId) ?? throw new Refusal("No hay torneo para esta etapa y categoría.");

        public PaymentRecord PaidPayment(Guid tournamentId, Guid userId) =>
            Payments.FirstOrDefault(p => p.TournamentId == tournamentId && p.UserId == userId && p.PaidDate.HasValue);

        public List<object> CouplesAvailable(Guid tournamentId) =>
            Equips.Where(e => e.TournamentId == tournamentId && e.Player2 == null)
                .Select(e => Users.FirstOrDefault(u => u.Id == e.Player1) is User u
                    ? (object)new { EquipId = e.Id, FullName = u.FullName, UserName = u.UserName } : null)
                .Where(x => x != null).ToList();

        public PaymentRecord CreatePayment(Guid userId, Guid tournamentId, decimal amount, Guid equipId)
        {
            if (!Tournaments.Any(t => t.Id == tournamentId))
                throw new Refusal("El torneo no existe.");
            if (amount <= 0)
                throw new Refusal("El monto del pago no es válido.");
            if (equipId != Guid.Empty && !Equips.Any(e => e.Id == equipId && e.TournamentId == tournamentId && e.Player2 == null))
                throw new Refusal("La pareja seleccionada ya no está disponible.");
            var payment = new PaymentRecord { Id = Guid.NewGuid(), UserId = userId, TournamentId = tournamentId, Amount = amount, EquipId = equipId };
            Payments.Add(payment);
            return payment;
        }

        /// <summary>
        /// What the payment provider's confirmation would do; only a test calls it. The payer joins
        /// the chosen partner's team, or opens a team of its own that waits for a partner.
        /// </summary>
        public void MarkPaid(Guid paymentId, DateTime paidDate)
        {
            var payment = Payments.First(p => p.Id == paymentId);
            payment.PaidDate = paidDate;
            if (payment.EquipId != Guid.Empty)
            {
                Equips.First(e => e.Id == payment.EquipId).Player2 = payment.UserId;
                return;
            }
            var number = Equips.Where(e => e.TournamentId == payment.TournamentId).Select(e => e.Number).DefaultIfEmpty().Max() + 1;
            Equips.Add(new Equip { Id = Guid.NewGuid(), TournamentId = payment.TournamentId, Number = number, Player1 = payment.UserId });
        }
    }
}
