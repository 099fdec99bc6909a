using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SQLite;
using VeldeZo.BaseServices;
using VeldeZo.GenericClasses;
using VeldeZo.ViewModels;
using Xamarin.Forms;

namespace VeldeZo.DataBase
{
    /// <summary>
    /// The app's data, from its server (the API_URL setting) and Facebook's Graph API (GRAPH_URL),
    /// kept in the local database. The trailing int of a call is the age in days of stored rows (by
    /// SyncDate) that it accepts instead of asking the server; 0 always asks. A call whose server
    /// cannot be reached answers false, null or an empty list. The server knows the device by the
    /// "Tkn" that SetUserDB stores.
    /// </summary>
    public class DataDB
    {
        string strTknKey = "Tkn";
        string strAskConfirmKey = "AskConfirm";
        SQLiteAsyncConnection _connection;
        ApiService _api = new ApiService();

        public DataDB()
        {
            _connection = DependencyService.Get<ISQLiteDb>().GetConnection();
        }

        string Tkn => Application.Current.Properties.TryGetValue(strTknKey, out var tkn) ? tkn as string : null;

        static string Api(string path)
        {
            return Environment.GetEnvironmentVariable("API_URL") + "/" + path;
        }

        public async Task<VMFeaturedTCItems> GetTCItemsDB(int days)
        {
            var items = await Sync<TCItemF>(days, "items/featured", null, "1 = 1") ?? new List<TCItemF>();
            return new VMFeaturedTCItems
            {
                Reco = items.Where(x => x.featuredType == "reco").ToList(),
                Pop = items.Where(x => x.featuredType == "pop").ToList(),
                Top = items.Where(x => x.featuredType == "top").ToList()
            };
        }

        /// <summary>
        /// type "category": listings of category id; "bussines": of business id; "search": whose
        /// name, subtitle or description holds id.
        /// </summary>
        public async Task<List<TCItem>> GetTCItemsDB(string type, string id, int start, int count, int days)
        {
            var page = $"start={start}&count={count}";
            List<TCItem> items = null;
            switch (type)
            {
                case "category":
                    items = await Sync<TCItem>(days, $"items?cat={Uri.EscapeDataString(id)}&{page}", null, "id_cat = ?", id);
                    break;
                case "bussines":
                    items = await Sync<TCItem>(days, $"items?bussines={Uri.EscapeDataString(id)}&{page}", null, "id_negocio = ?", id);
                    break;
                case "search":
                    var like = $"%{id}%";
                    items = await Sync<TCItem>(days, $"items/search?{page}", new SearchRequest { texto = id },
                        "(DisplayName like ? or subtitle like ? or description like ?)", like, like, like);
                    break;
            }
            return items ?? new List<TCItem>();
        }

        public async Task<bool> SetUserDB(string idDevice, int days)
        {
            var response = await _api.Post<ResponseRegUser>(Api("devices"), new PostDevice { iddispositivo = idDevice });
            var answer = response.Result as ResponseRegUser;
            if (answer?.status != true)
                return false;
            Application.Current.Properties[strTknKey] = answer.tkn;
            return true;
        }

        public async Task<FacebookUser> GetFbUser()
        {
            await _connection.CreateTableAsync<FacebookUser>();
            return await _connection.Table<FacebookUser>().FirstOrDefaultAsync();
        }

        public async Task<bool> GetFBProfileDB(string tkn)
        {
            var url = Environment.GetEnvironmentVariable("GRAPH_URL") + "/me?fields=id,name,first_name,last_name,email,gender,picture,cover,age_range,locale,link,is_verified&access_token=" + Uri.EscapeDataString(tkn);
            var response = await _api.Get<FacebookResponse>(url);
            if (!(response.Result is FacebookResponse fb))
                return false;
            var user = new FacebookUser
            {
                id_FacebookUser = 1,
                Id = fb.Id,
                Name = fb.Name,
                FirstName = fb.FirstName,
                LastName = fb.LastName,
                Email = fb.Email,
                Gender = fb.Gender,
                Picture = fb.Picture?.Data?.Url,
                Cover = fb.Cover?.Source,
                AgeRange = fb.AgeRange?.Min ?? 0,
                Locale = fb.Locale,
                Link = fb.Link,
                IsVerified = fb.IsVerified
            };
            await _connection.RunInTransactionAsync(db =>
            {
                db.CreateTable<FacebookUser>();
                db.DeleteAll<FacebookUser>();
                db.Insert(user);
            });
            return true;
        }

        public async Task<bool> ContactInfo(FacebookUser user)
        {
            await _connection.ExecuteAsync("update FacebookUser set Name = ?, Email = ?, Phone = ? where id_FacebookUser = ?",
                user.Name, user.Email, user.Phone, user.id_FacebookUser);
            var response = await _api.Post<object>(Api("contact"), new { user.Id, user.Name, user.Email, user.Phone }, Tkn);
            return response.IsSuccess;
        }

        public async Task<bool> Cotizar(string id_item, string id_user, bool dontAskAgain)
        {
            if (dontAskAgain)
                Application.Current.Properties[strAskConfirmKey] = true;
            var response = await _api.Post<object>(Api("quotes"), new { id_item, id_user }, Tkn);
            return response.IsSuccess;
        }

        public async Task<List<ItemImage>> GetItemImageDB(string id_item, int days)
        {
            return await Sync<ItemImage>(days, $"items/{Uri.EscapeDataString(id_item)}/images", null, "id_item = ?", id_item) ?? new List<ItemImage>();
        }

        /// <summary>
        /// id "all": every business; else that one. Null when the server cannot be reached.
        /// </summary>
        public Task<List<Bussines>> GetBussinesDB(string id, int days)
        {
            if (id == "all")
                return Sync<Bussines>(days, "bussines", null, "1 = 1");
            return Sync<Bussines>(days, $"bussines/{Uri.EscapeDataString(id)}", null, "id_Bussines = ?", id);
        }

        public async Task<int> GetIsFavDB(string id_item)
        {
            return (await GetFavsDB(0, 0, 0)).Any(x => x.id_item == id_item) ? 1 : 0;
        }

        /// <summary>
        /// Stores the listing's isliked for this device: 1 adds it to the favourites, 0 removes it.
        /// </summary>
        public async Task<bool> SetFav(TCItem item)
        {
            await _connection.RunInTransactionAsync(db =>
            {
                db.CreateTable<TCItem>();
                db.InsertOrReplace(item);
            });
            var response = await _api.Post<object>(Api("favs"), new { item.id_item, item.isliked }, Tkn);
            return response.IsSuccess;
        }

        public async Task<List<Locations>> GetLocations(string id_item, int days)
        {
            return await Sync<Locations>(days, $"items/{Uri.EscapeDataString(id_item)}/locations", null, "id_item = ?", id_item) ?? new List<Locations>();
        }

        /// <summary>
        /// This device's favourite listings; count 0 asks for all of them.
        /// </summary>
        public async Task<List<TCItem>> GetFavsDB(int start, int count, int days)
        {
            return await Sync<TCItem>(days, $"favs?start={start}&count={count}", null, "isliked = 1") ?? new List<TCItem>();
        }

        /// <summary>
        /// The stored rows of T that meet the condition, when they are at most days old; else the
        /// server's rows from path (posted with body when there is one), stamped with SyncDate and
        /// stored in their place. Null when the server cannot be reached. Each visit to the table is
        /// one transaction, as pages drop and create these tables while others load.
        /// </summary>
        async Task<List<T>> Sync<T>(int days, string path, object body, string condition, params object[] args) where T : new()
        {
            var table = typeof(T).Name;
            if (days > 0)
            {
                List<T> stored = null;
                var since = DateTime.Now.AddDays(-days).Ticks;
                await _connection.RunInTransactionAsync(db =>
                {
                    db.CreateTable<T>();
                    stored = db.Query<T>($"select * from {table} where {condition} and SyncDate >= ?", args.Append(since).ToArray());
                });
                if (stored.Count > 0)
                    return stored;
            }
            var response = body == null ? await _api.Get<List<T>>(Api(path), Tkn) : await _api.Post<List<T>>(Api(path), body, Tkn);
            if (!(response.Result is List<T> rows))
                return null;
            var syncDate = typeof(T).GetProperty("SyncDate");
            rows.ForEach(row => syncDate.SetValue(row, DateTime.Now));
            await _connection.RunInTransactionAsync(db =>
            {
                db.CreateTable<T>();
                db.Execute($"delete from {table} where {condition}", args);
                db.InsertAll(rows, "OR REPLACE", false);
            });
            return rows;
        }
    }
}
