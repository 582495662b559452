/*
 * Backs the profile and settings screens. The constructor copies stored values from
 * SettingsImplementationChanges into plain properties and fills blank names and colours with
 * defaults through Stored. Each Show method rebuilds a list of AllSoundType rows from a fixed
 * table and passes every row through Row, which marks the row matching the current choice. The
 * feedback, profile, career and avatar methods call WebServiceCall with
 * App.objMainUserViewModel.UserId. They log their exceptions instead of throwing and update this
 * object or the shared user view model only when the reply passes a check. The Show methods do all
 * their work before returning an already completed Task.
 */
using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.WebCall;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CallaLio.ViewModels.Profile
{
    /// <summary>
    /// The profile and settings screens: the stored settings they mirror, their lists, and the
    /// player's profile, feedback and career statistics from the server.
    /// </summary>
    public class ProfilePageViewModel : ChangePropertyClass
    {
        /// <summary>
        /// A row of the settings lists: a sound, a table, a face-card deck, a card back or a
        /// colour swatch. ImageOpacity2 = 1 marks the chosen row.
        /// </summary>
        public class AllSoundType : ChangePropertyClass
        {
            /// <summary>
            /// ImageOpacity1 starts at 1 and ImageOpacity2 at 0, so a row reads as not chosen until
            /// Row sets the pair the other way.
            /// </summary>
            double _ImageOpacity1 = 1;
            public double ImageOpacity1 { get => _ImageOpacity1; set => SetProperty(ref _ImageOpacity1, value); }
            double _ImageOpacity2;
            public double ImageOpacity2 { get => _ImageOpacity2; set => SetProperty(ref _ImageOpacity2, value); }
            /// <summary>
            /// Holds the sound id on sound rows; swatch rows reuse it for "COLOR1" to "COLOR9".
            /// </summary>
            public string SoundID { get; set; }
            public string SoundName { get; set; }
            public string TableName { get; set; }
            public string TableImage { get; set; }
            public string TableDisplayName { get; set; }
            public string CardName { get; set; }
            public string FaceCardImage { get; set; }
            public string FaceCardDisplayName { get; set; }
            public string BackCardName { get; set; }
            public string BackCardImage { get; set; }
            public string BackCardDisplayName { get; set; }
            public string BackColor { get; set; }
        }

        /// <summary>
        /// Ten pairs of id and label, in list order; IsSoundOn maps each id to its setting.
        /// </summary>
        static readonly string[][] Sounds =
        {
            new[] { "ENDTURN", "Turn end" }, new[] { "CARDSHUFF", "Card shuffle" }, new[] { "YOURTURN", "Your turn" },
            new[] { "POT", "Chips to pot" }, new[] { "DEALCARD", "Card deal" }, new[] { "CHECK", "Check" },
            new[] { "BET", "Bet" }, new[] { "RAISE", "Raise" }, new[] { "FOLD", "Fold" }, new[] { "ALLIN", "All in" }
        };

        /// <summary>
        /// Nine hex colours. The defaults are index 1 for the dealer, index 0 for the player and
        /// index 3 for winning text. Swatch numbers the rows by position, starting at COLOR1.
        /// </summary>
        static readonly string[] Swatches = { "#FFFFFF", "#FFD700", "#FF4500", "#32CD32", "#1E90FF", "#FF69B4", "#9370DB", "#00CED1", "#FFA500" };

        public ProfilePageViewModel()
        {
            // One try covers every read. If one read throws, it is logged and every property after
            // it keeps its default of false or null.
            try
            {
                IsDisablePopup = SettingsImplementationChanges.IsDisablePopup;
                IsEnableSponsor = SettingsImplementationChanges.IsEnableSponsor;
                IsBlockInvite = SettingsImplementationChanges.IsBlockInvite;
                IsPopTable = SettingsImplementationChanges.IsPopTable;
                LangStatus = SettingsImplementationChanges.ShowLangPopup;
                SelectedLang = SettingsImplementationChanges.Lang;
                IsMuteAll = SettingsImplementationChanges.IsMuteAll;
                IsTurnEnd = SettingsImplementationChanges.IsTurnEnd;
                IsCardShuffle = SettingsImplementationChanges.IsCardShuffle;
                IsYourTurn = SettingsImplementationChanges.IsYourTurn;
                IsPlayerFold = SettingsImplementationChanges.IsPlayerFold;
                IsPlayerBet = SettingsImplementationChanges.IsPlayerBet;
                IsPlayerCheck = SettingsImplementationChanges.IsPlayerCheck;
                IsPlayerAllIn = SettingsImplementationChanges.IsPlayerAllIn;
                IsPlayerRaise = SettingsImplementationChanges.IsPlayerRaise;
                IsCardDeal = SettingsImplementationChanges.IsCardDeal;
                IsChipMove = SettingsImplementationChanges.IsChipMove;
                lblVolume = SettingsImplementationChanges.MaxVolume;
                // Blank stored names fall back to the first table and deck and to the third card
                // back, and the Show lists then mark those rows as chosen.
                SelectedTable = Stored(SettingsImplementationChanges.TABLENAME, "GameTable1");
                SelectedFaceCard = Stored(SettingsImplementationChanges.CARDDECK, "facecards1");
                SelectedBackCard = Stored(SettingsImplementationChanges.BACKCARDNAME, "backcard3");
                SelectedDealerColor = Stored(SettingsImplementationChanges.DColor, Swatches[1]);
                SelectedPlayerColor = Stored(SettingsImplementationChanges.PColor, Swatches[0]);
                SelectedWinningTextColor = Stored(SettingsImplementationChanges.WColor, Swatches[3]);
                // The theme colour starts as the player's chat colour, not from a stored value of
                // its own.
                SelectedThemeColor = SelectedPlayerColor;
                ChatFontSizeText = Stored(SettingsImplementationChanges.ChatFontSizeText, "Medium");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ProfilePageViewModel-ctor " + ex.Message);
            }
        }

        /// <summary>
        /// Null or empty gives the fallback: Stored("", "Medium") returns "Medium", while
        /// Stored("Large", "Medium") returns "Large".
        /// </summary>
        static string Stored(string value, string fallback) => string.IsNullOrEmpty(value) ? fallback : value;

        #region General, language and sound settings
        public bool IsDisablePopup { get; set; }
        public bool IsEnableSponsor { get; set; }
        public bool IsBlockInvite { get; set; }
        public bool IsPopTable { get; set; }
        public string LangStatus { get; set; }
        public string SelectedLang { get; set; }
        public bool IsMuteAll { get; set; }
        public bool IsTurnEnd { get; set; }
        public bool IsCardShuffle { get; set; }
        public bool IsYourTurn { get; set; }
        public bool IsPlayerFold { get; set; }
        public bool IsPlayerBet { get; set; }
        public bool IsPlayerCheck { get; set; }
        public bool IsPlayerAllIn { get; set; }
        public bool IsPlayerRaise { get; set; }
        public bool IsCardDeal { get; set; }
        public bool IsChipMove { get; set; }
        public string lblVolume { get; set; }

        public List<AllSoundType> SoundList { get; set; }

        /// <summary>
        /// POT maps to IsChipMove, and an unknown id gives false. IsMuteAll is not consulted, so
        /// muting does not change which rows show as on.
        /// </summary>
        bool IsSoundOn(string soundId)
        {
            switch (soundId)
            {
                case "ENDTURN": return IsTurnEnd;
                case "CARDSHUFF": return IsCardShuffle;
                case "YOURTURN": return IsYourTurn;
                case "POT": return IsChipMove;
                case "DEALCARD": return IsCardDeal;
                case "CHECK": return IsPlayerCheck;
                case "BET": return IsPlayerBet;
                case "RAISE": return IsPlayerRaise;
                case "FOLD": return IsPlayerFold;
                case "ALLIN": return IsPlayerAllIn;
            }
            return false;
        }

        public Task ShowSoundList()
        {
            // Builds a new list from Sounds on each call and marks every row whose setting is on.
            SoundList = Sounds.Select(s => Row(IsSoundOn(s[0]), new AllSoundType { SoundID = s[0], SoundName = s[1] })).ToList();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Mutates and returns the same row, so it can wrap an object initializer inside Select.
        /// </summary>
        static AllSoundType Row(bool chosen, AllSoundType row)
        {
            row.ImageOpacity1 = chosen ? 0 : 1;
            row.ImageOpacity2 = chosen ? 1 : 0;
            return row;
        }
        #endregion

        #region Theme settings
        public string SelectedTable { get; set; }
        public string SelectedFaceCard { get; set; }
        public string SelectedBackCard { get; set; }
        public List<AllSoundType> TableList { get; set; }
        public List<AllSoundType> CardList { get; set; }
        public List<AllSoundType> BackCardList { get; set; }

        public Task ShowTableList()
        {
            // Builds four rows, GameTable1 to GameTable4. A row is chosen only on an exact,
            // case-sensitive name match, so a stored name outside these four leaves no row chosen.
            // With SelectedTable "GameTable3", the third row gets ImageOpacity2 1.
            TableList = Enumerable.Range(1, 4).Select(n => Row("GameTable" + n == SelectedTable,
                new AllSoundType { TableName = "GameTable" + n, TableImage = "GameTable" + n, TableDisplayName = "Table " + n })).ToList();
            return Task.CompletedTask;
        }

        public Task ShowFaceCardList()
        {
            // Same pattern for facecards1 to facecards4, labelled Deck 1 to Deck 4.
            CardList = Enumerable.Range(1, 4).Select(n => Row("facecards" + n == SelectedFaceCard,
                new AllSoundType { CardName = "facecards" + n, FaceCardImage = "facecards" + n, FaceCardDisplayName = "Deck " + n })).ToList();
            return Task.CompletedTask;
        }

        public Task ShowBackCardList()
        {
            // With the default "backcard3", the third of backcard1 to backcard4 is chosen.
            BackCardList = Enumerable.Range(1, 4).Select(n => Row("backcard" + n == SelectedBackCard,
                new AllSoundType { BackCardName = "backcard" + n, BackCardImage = "backcard" + n, BackCardDisplayName = "Back " + n })).ToList();
            return Task.CompletedTask;
        }
        #endregion

        #region Chat settings
        string _SelectedDealerColor;
        public string SelectedDealerColor { get => _SelectedDealerColor; set => SetProperty(ref _SelectedDealerColor, value); }
        string _SelectedPlayerColor;
        public string SelectedPlayerColor { get => _SelectedPlayerColor; set => SetProperty(ref _SelectedPlayerColor, value); }
        string _SelectedWinningTextColor;
        public string SelectedWinningTextColor { get => _SelectedWinningTextColor; set => SetProperty(ref _SelectedWinningTextColor, value); }
        string _SelectedThemeColor;
        public string SelectedThemeColor { get => _SelectedThemeColor; set => SetProperty(ref _SelectedThemeColor, value); }
        string _ChatFontSizeText;
        public string ChatFontSizeText { get => _ChatFontSizeText; set => SetProperty(ref _ChatFontSizeText, value); }

        /// <summary>
        /// One swatch list per colour target, each rebuilt by its own Show method.
        /// </summary>
        public List<AllSoundType> _ChooseDealerColor { get; set; }
        public List<AllSoundType> _ChoosePlayerColor { get; set; }
        public List<AllSoundType> _ChooseWinningTextColor { get; set; }

        /// <summary>
        /// Uses plain string equality, so "#ffd700" would not mark the "#FFD700" row. At most one
        /// row is chosen because the nine entries differ.
        /// </summary>
        static List<AllSoundType> Swatch(string chosen) =>
            Swatches.Select((c, i) => Row(c == chosen, new AllSoundType { SoundID = "COLOR" + (i + 1), BackColor = c })).ToList();

        public Task ShowDealerColorList()
        {
            _ChooseDealerColor = Swatch(SelectedDealerColor);
            return Task.CompletedTask;
        }

        public Task ShowPlayerColorList()
        {
            _ChoosePlayerColor = Swatch(SelectedPlayerColor);
            return Task.CompletedTask;
        }

        public Task ShowWinningTextColorList()
        {
            _ChooseWinningTextColor = Swatch(SelectedWinningTextColor);
            return Task.CompletedTask;
        }
        #endregion

        #region Feedback
        string _FeedbackType;
        public string FeedbackType { get => _FeedbackType; set => SetProperty(ref _FeedbackType, value); }
        string _FeedbackMessage;
        public string FeedbackMessage { get => _FeedbackMessage; set => SetProperty(ref _FeedbackMessage, value); }

        public async Task<FeedBackData> BindFeedBackList()
        {
            try
            {
                string reply = await WebServiceCall.GetDataFromAPI("GetFeedBackList", new UserRequest { UserId = App.objMainUserViewModel.UserId });
                // Returns null when there is no reply or any exception occurs, so callers must
                // handle null.
                if (reply != null)
                    return JsonConvert.DeserializeObject<FeedBackData>(reply);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ProfilePageViewModel-BindFeedBackList " + ex.Message);
            }
            return null;
        }

        /// <summary>Sends a feedback message; the server's "1" means it is kept.</summary>
        public async Task<string> SendFeedBack(string type, string message)
        {
            try
            {
                var request = new FeedBackDetails { UserId = App.objMainUserViewModel.UserId, FeedbackTypeDetail = type, Message = message };
                string reply = await WebServiceCall.GetDataFromAPI("SendFeedBack", request);
                // The reply is parsed as a JSON string, so the server must send a quoted value. A
                // missing reply or an exception gives "0".
                if (reply != null)
                    return JsonConvert.DeserializeObject<string>(reply);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ProfilePageViewModel-SendFeedBack " + ex.Message);
            }
            return "0";
        }
        #endregion

        #region Profile and career
        ProfileDetails _Profile;
        public ProfileDetails Profile { get => _Profile; set => SetProperty(ref _Profile, value); }

        public async Task GetProfile()
        {
            try
            {
                string reply = await WebServiceCall.GetDataFromAPI("GetProfile", new UserRequest { UserId = App.objMainUserViewModel.UserId });
                // Only a reply that starts with "{" after leading whitespace is parsed, so an
                // error text or a quoted string leaves Profile as it was.
                if (reply != null && reply.TrimStart().StartsWith("{"))
                {
                    Profile = JsonConvert.DeserializeObject<ProfileDetails>(reply);
                    // The profile's balances overwrite the shared view model's, which also
                    // refreshes PlayerChipDisplay when the chip value changes.
                    App.objMainUserViewModel.PlayerChip = Profile.PlayerChip;
                    App.objMainUserViewModel.PlayerPlayChip = Profile.PlayerPlayChip;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ProfilePageViewModel-GetProfile " + ex.Message);
            }
        }

        CareerStatistics _Career;
        public CareerStatistics Career { get => _Career; set => SetProperty(ref _Career, value); }

        public async Task ShowCareerStatistics(string key)
        {
            try
            {
                // The key is sent as GameKey alongside the player's id.
                var request = new UserRequest { UserId = App.objMainUserViewModel.UserId, GameKey = key };
                string reply = await WebServiceCall.GetDataFromAPI("GetCareerStatistics", request);
                // Uses the same object check as GetProfile; otherwise Career keeps its last value.
                if (reply != null && reply.TrimStart().StartsWith("{"))
                    Career = JsonConvert.DeserializeObject<CareerStatistics>(reply);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ProfilePageViewModel-ShowCareerStatistics " + ex.Message);
            }
        }
        #endregion

        #region Avatar
        public string AvatarName { get; set; }

        /// <summary>
        /// Raw image bytes that UploadProfileImage sends as Base64.
        /// </summary>
        public byte[] ImageArray { get; set; }

        /// <summary>Saves AvatarName as the player's picture; on "1" the player shows it.</summary>
        public async Task SavePlayerAvatar()
        {
            try
            {
                var json = await WebServiceCall.GetDataFromAPI("SavePlayerAvatar", new { UserId = App.objMainUserViewModel.UserId, AvatarName });
                // The untyped DeserializeObject returns a number or a string, so a reply of either
                // 1 or "1" converts to "1". Any other value shows the failure toast.
                if (Convert.ToString(JsonConvert.DeserializeObject(json)) == "1")
                    App.objMainUserViewModel.ProfileImageSource = AvatarName;
                else
                    CustomToast.ShortMessage("Failed to save avatar.");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ProfilePageViewModel-SavePlayerAvatar " + ex.Message);
            }
        }

        /// <summary>Uploads ImageArray as the player's picture.</summary>
        public async Task UploadProfileImage()
        {
            try
            {
                // A null ImageArray is sent as an empty Base64 string.
                var json = await WebServiceCall.GetDataFromAPI("UploadProfileImage", new { UserId = App.objMainUserViewModel.UserId, ProfileImage = Convert.ToBase64String(ImageArray ?? new byte[0]) });
                // Success changes nothing locally: ProfileImageSource is not updated, and only a
                // failure is reported.
                if (Convert.ToString(JsonConvert.DeserializeObject(json)) != "1")
                    CustomToast.ShortMessage("Failed to upload image.");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ProfilePageViewModel-UploadProfileImage " + ex.Message);
            }
        }
        #endregion
    }
}
