using CallaLio.Models;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace CallaLio.UtilityClasses
{
    /// <summary>
    /// Screen-scaled sizes, shared images and animations of the app's pages.
    /// </summary>
    public static class AnimationCLS
    {
        public static ImageSource HomeLobbyBG = ImageSource.FromFile("HomeLobbyBG.png");
        public static ImageSource Icon_PopupBackground = ImageSource.FromFile("popup_background.png");
        public static ImageSource Icon_PopupHeader = ImageSource.FromFile("popup_header.png");
        public static ImageSource Icon_PopupFooter = ImageSource.FromFile("popup_footer.png");
        public static ImageSource Icon_PopupPageClose = ImageSource.FromFile("popup_close.png");
        public static ImageSource IconCircle_PopupPageClose = ImageSource.FromFile("popup_close_circle.png");
        public static double BtnBlankWidth = 164;
        public static double BtnBlankHeight = 40;
        public static double PopupClosebtnWidth = 32;
        public static double PopupClosebtnHeight = 32;
        public static double PopupHederHeight = 50;
        public static double PopupBottomHeight = 50;
        public static double RowHeight70PX = 70 / 3.0;
        public static double SETAvatarWidth = 60;
        public static double SETAvatarHeight = 60;
        public static double SETAvatarRowHeight = 70;
        public static double SETCamiconWidth = 40;
        public static double SETCamiconHeight = 40;
        /// <summary>The emojis a player sends to another player, by key.</summary>
        public static Dictionary<string, string> objEmojiSpriteBtn = Names("Emoji", 8);
        /// <summary>The emojis a player shows on their own seat, by key.</summary>
        public static Dictionary<string, ImageSource> objOwnEmojiSpriteBtn = Images("OwnEmoji", 8);
        /// <summary>The default avatars a player may choose, by name.</summary>
        public static Dictionary<string, ImageSource> ObjDefaultAvatar = Images("Avatar", 8);

        static Dictionary<string, ImageSource> Images(string prefix, int count)
        {
            var images = new Dictionary<string, ImageSource>();
            for (int i = 1; i <= count; i++)
                images[prefix + i] = ImageSource.FromFile(prefix + i + ".png");
            return images;
        }

        /// <summary>The image names prefix1.png .. prefixN.png, by key: the game table shows them by name.</summary>
        static Dictionary<string, string> Names(string prefix, int count)
        {
            var names = new Dictionary<string, string>();
            for (int i = 1; i <= count; i++)
                names[prefix + i] = prefix + i + ".png";
            return names;
        }

        /// <summary>Plays a game sound; the phone has no audio output here, so it is only logged.</summary>
        public static void PlayGameSoundEffect(string soundName)
        {
            ModCommon.TraceLog("Sound " + soundName);
        }

        /// <summary>Where the dealer chip sits for each seat, by seat number (index 0 unused).</summary>
        public static List<PlayerChipCoOrdinates> GetPlayerDealerCordinateNew(int maxPlayers) => SeatCoordinates(maxPlayers, 520f, 200f);

        /// <summary>Where each seat's chips sit, by seat number (index 0 unused).</summary>
        public static List<PlayerChipCoOrdinates> GetPlayerChipCoordinateNew(int maxPlayers) => SeatCoordinates(maxPlayers, 600f, 240f);

        /// <summary>Where each rummy seat sits, by seat number (index 0 unused).</summary>
        public static List<PlayerChipCoOrdinates> GetPlayerControlRUMMYCordinateNew(int maxPlayers) => SeatCoordinates(maxPlayers, 700f, 300f);

        /// <summary>Seats round an ellipse of the given radii (design pixels), seat 1 at the bottom.</summary>
        static List<PlayerChipCoOrdinates> SeatCoordinates(int maxPlayers, float radiusX, float radiusY)
        {
            var list = new List<PlayerChipCoOrdinates> { new PlayerChipCoOrdinates() };
            int seats = Math.Max(maxPlayers, 1);
            for (int seat = 1; seat <= 10; seat++)
            {
                double angle = Math.PI / 2 + (seat - 1) * 2 * Math.PI / seats;
                list.Add(new PlayerChipCoOrdinates { X = Math.Round(Math.Cos(angle) * App.ConvertWidthPixelsToDp(radiusX), 1), Y = Math.Round(Math.Sin(angle) * App.ConvertHeightPixelsToDp(radiusY), 1) });
            }
            return list;
        }
    }
}
