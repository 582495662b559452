/*
 * Exposes app preferences as static properties that read and write a single Plugin.Settings store.
 * Each persisted property uses its own name as the storage key. It returns its default until a
 * value is first written, and every get or set goes straight to the store because nothing is
 * cached here. AppSettings resolves the store lazily from CrossSettings.Current unless another
 * ISettings is assigned first. PlayingCardStyle and ObjPlayerNote are the exceptions and live only
 * in memory.
 */
using CallaLio.Models;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using System;
using System.Collections.Generic;

namespace CallaLio.UtilityClasses
{

    /// <summary>
    /// Static holder, so the store and every value here are shared across the whole process, with
    /// no instance to create first.
    /// </summary>
    public static class SettingsImplementationChanges
    {
        /// <summary>
        /// Null until AppSettings is first read or assigned. Holding a Lazy means the store is
        /// resolved only on first use.
        /// </summary>
        static Lazy<ISettings> _appSettings;

        /// <summary>
        /// The store behind every persisted property below. Assigning it switches all later reads
        /// and writes to the new ISettings, for example an in-memory one. Values already written to
        /// the old store are left untouched.
        /// </summary>
        public static ISettings AppSettings
        {
            // Builds the Lazy on first access. PublicationOnly lets racing threads each run the
            // factory but publishes one result, and every factory here returns
            // CrossSettings.Current.
            get => (_appSettings ?? (_appSettings = new Lazy<ISettings>(() => CrossSettings.Current, System.Threading.LazyThreadSafetyMode.PublicationOnly))).Value;
            // Wraps the assigned instance in a new Lazy so the getter path stays the same. The
            // value is captured, so AppSettings then returns exactly the object assigned, null
            // included.
            set => _appSettings = new Lazy<ISettings>(() => value, System.Threading.LazyThreadSafetyMode.PublicationOnly);
        }

        /// <summary>
        /// The key comes from nameof, so renaming this property points it at a new key, and values
        /// saved earlier then read back as the default.
        /// </summary>
        public static String BetSliderUpperValue1
        {
            set
            {

                // Writes immediately to the store under the key "BetSliderUpperValue1". There is
                // no batching or deferred save here.
                AppSettings.AddOrUpdateValue(nameof(BetSliderUpperValue1), value);
            }
            get
            {
                // Returns "1" while the key is absent from the store.
                return AppSettings.GetValueOrDefault(nameof(BetSliderUpperValue1), "1");
            }
        }

        /// <summary>
        /// Second bet preset. When unset, the three bet presets read "1", "4" and "7" in order.
        /// </summary>
        public static String BetSliderUpperValue2
        {
            set
            {

                AppSettings.AddOrUpdateValue(nameof(BetSliderUpperValue2), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(BetSliderUpperValue2), "4");
            }
        }

        public static String BetSliderUpperValue3
        {
            set
            {

                AppSettings.AddOrUpdateValue(nameof(BetSliderUpperValue3), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(BetSliderUpperValue3), "7");
            }
        }

        /// <summary>
        /// Raise presets use keys separate from the bet presets and default to "1", "2" and "3".
        /// </summary>
        public static String RaiseSliderUpperValue1
        {
            set
            {

                AppSettings.AddOrUpdateValue(nameof(RaiseSliderUpperValue1), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(RaiseSliderUpperValue1), "1");
            }
        }

        public static String RaiseSliderUpperValue2
        {
            set
            {

                AppSettings.AddOrUpdateValue(nameof(RaiseSliderUpperValue2), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(RaiseSliderUpperValue2), "2");
            }
        }

        public static String RaiseSliderUpperValue3
        {
            set
            {

                AppSettings.AddOrUpdateValue(nameof(RaiseSliderUpperValue3), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(RaiseSliderUpperValue3), "3");
            }
        }


        /// <summary>
        /// Read as text, with "ENABLESPONSOR" when never written. The IsEnableSponsor bool further
        /// down is a separate key that this class does not keep in step with it.
        /// </summary>
        public static String FirewallType
        {
            set
            {

                AppSettings.AddOrUpdateValue(nameof(FirewallType), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(FirewallType), "ENABLESPONSOR");
            }
        }


        /// <summary>
        /// Boolean settings go through the store's bool overloads. This one reads false until set.
        /// </summary>
        public static Boolean IsLobbyTable
        {
            set
            {

                AppSettings.AddOrUpdateValue(nameof(IsLobbyTable), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(IsLobbyTable), false);
            }
        }

        /// <summary>
        /// Defaults to true, unlike most flags here, so an unset store reads as true.
        /// </summary>
        public static Boolean ClubTableClassicalView
        {
            set
            {

                AppSettings.AddOrUpdateValue(nameof(ClubTableClassicalView), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(ClubTableClassicalView), true);
            }
        }

        /// <summary>
        /// Also defaults to true and stays true until false is stored.
        /// </summary>
        public static Boolean IsQuickFiltersVisibleSetting
        {
            set
            {

                AppSettings.AddOrUpdateValue(nameof(IsQuickFiltersVisibleSetting), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(IsQuickFiltersVisibleSetting), true);
            }
        }

        /// <summary>
        /// Reads false until set. Writing false stores an explicit value that reads the same as
        /// never having written one.
        /// </summary>
        public static Boolean IsPlayerSitOnCallTimeTable
        {
            set
            {

                AppSettings.AddOrUpdateValue(nameof(IsPlayerSitOnCallTimeTable), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(IsPlayerSitOnCallTimeTable), false);
            }
        }

        public static Boolean IsAutoExtensionON
        {
            set
            {

                AppSettings.AddOrUpdateValue(nameof(IsAutoExtensionON), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(IsAutoExtensionON), false);
            }
        }


        /// <summary>
        /// A bool key separate from IsAutoExtensionON. Both default to false and are written
        /// independently.
        /// </summary>
        public static Boolean AutoExtensionTime
        {
            set
            {

                AppSettings.AddOrUpdateValue(nameof(AutoExtensionTime), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(AutoExtensionTime), false);
            }
        }

        public static Boolean IsAutoOpen
        {
            set
            {

                AppSettings.AddOrUpdateValue(nameof(IsAutoOpen), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(IsAutoOpen), false);
            }
        }

        /// <summary>
        /// A plain auto-property that is never written to the store. It starts null in each
        /// process, and any value is lost when the app restarts.
        /// </summary>
        public static String PlayingCardStyle { get; set; }

        public static Boolean IsAuthorizedToBuyInVisible
        {
            set
            {

                AppSettings.AddOrUpdateValue(nameof(IsAuthorizedToBuyInVisible), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(IsAuthorizedToBuyInVisible), false);
            }
        }

        /// <summary>
        /// Text setting whose unset value is an empty string rather than null, so comparisons
        /// against known status strings find no match before the first write.
        /// </summary>
        public static String APPLOGINSTATUS
        {
            set
            {

                AppSettings.AddOrUpdateValue(nameof(APPLOGINSTATUS), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(APPLOGINSTATUS), string.Empty);
            }
        }

        /// <summary>
        /// Same empty-string default, returned until DefaultCreditSit is written.
        /// </summary>
        public static String DefaultCreditSit
        {
            set
            {

                AppSettings.AddOrUpdateValue(nameof(DefaultCreditSit), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(DefaultCreditSit), string.Empty);
            }
        }

        /// <summary>
        /// The key keeps the identifier's mixed case exactly as written, since nameof copies it
        /// verbatim.
        /// </summary>
        public static Boolean MuckPostBlindS
        {
            set
            {

                AppSettings.AddOrUpdateValue(nameof(MuckPostBlindS), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(MuckPostBlindS), false);
            }
        }

        public static Boolean IsAutoReloadCredit
        {
            set
            {

                AppSettings.AddOrUpdateValue(nameof(IsAutoReloadCredit), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(IsAutoReloadCredit), false);
            }
        }

        public static Boolean IsFoldToAnyBet
        {
            set
            {

                AppSettings.AddOrUpdateValue(nameof(IsFoldToAnyBet), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(IsFoldToAnyBet), false);
            }
        }

        public static Boolean IsStraddle
        {
            set
            {

                AppSettings.AddOrUpdateValue(nameof(IsStraddle), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(IsStraddle), false);
            }
        }

        /// <summary>
        /// Defaults to true, one of the few flags that read as on in a fresh store.
        /// </summary>
        public static Boolean IsVibrationOnturn
        {
            set
            {

                AppSettings.AddOrUpdateValue(nameof(IsVibrationOnturn), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(IsVibrationOnturn), true);
            }
        }

        /// <summary>
        /// Stored under the all-caps spelling "AUTOMUCK", false until set.
        /// </summary>
        public static Boolean AUTOMUCK
        {
            set
            {

                AppSettings.AddOrUpdateValue(nameof(AUTOMUCK), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(AUTOMUCK), false);
            }
        }

        /// <summary>
        /// First of four pre-flop button slots, each under its own numbered key. Unset slots read
        /// as empty strings, so callers must cope with blank entries.
        /// </summary>
        public static String PreFlopBtn1
        {
            set
            {

                AppSettings.AddOrUpdateValue(nameof(PreFlopBtn1), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(PreFlopBtn1), string.Empty);
            }
        }

        public static String PreFlopBtn2
        {
            set
            {

                AppSettings.AddOrUpdateValue(nameof(PreFlopBtn2), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(PreFlopBtn2), string.Empty);
            }
        }

        public static String PreFlopBtn3
        {
            set
            {

                AppSettings.AddOrUpdateValue(nameof(PreFlopBtn3), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(PreFlopBtn3), string.Empty);
            }
        }

        public static String PreFlopBtn4
        {
            set
            {

                AppSettings.AddOrUpdateValue(nameof(PreFlopBtn4), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(PreFlopBtn4), string.Empty);
            }
        }

        /// <summary>
        /// Post-flop slots mirror the pre-flop ones but use separate keys, so changing one set
        /// leaves the other untouched.
        /// </summary>
        public static String PostFlopBtn1
        {
            set
            {

                AppSettings.AddOrUpdateValue(nameof(PostFlopBtn1), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(PostFlopBtn1), string.Empty);
            }
        }

        public static String PostFlopBtn2
        {
            set
            {

                AppSettings.AddOrUpdateValue(nameof(PostFlopBtn2), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(PostFlopBtn2), string.Empty);
            }
        }

        public static String PostFlopBtn3
        {
            set
            {

                AppSettings.AddOrUpdateValue(nameof(PostFlopBtn3), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(PostFlopBtn3), string.Empty);
            }
        }

        public static String PostFlopBtn4
        {
            set
            {

                AppSettings.AddOrUpdateValue(nameof(PostFlopBtn4), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(PostFlopBtn4), string.Empty);
            }
        }

        /// <summary>
        /// Pre range slots one to four read as empty text when unset and share no key with the
        /// button slots.
        /// </summary>
        public static String PreRange1
        {
            set
            {

                AppSettings.AddOrUpdateValue(nameof(PreRange1), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(PreRange1), string.Empty);
            }
        }

        public static String PreRange2
        {
            set
            {

                AppSettings.AddOrUpdateValue(nameof(PreRange2), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(PreRange2), string.Empty);
            }
        }

        public static String PreRange3
        {
            set
            {

                AppSettings.AddOrUpdateValue(nameof(PreRange3), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(PreRange3), string.Empty);
            }
        }

        public static String PreRange4
        {
            set
            {

                AppSettings.AddOrUpdateValue(nameof(PreRange4), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(PreRange4), string.Empty);
            }
        }

        /// <summary>
        /// Post range slots follow the same pattern as the pre range ones, each with its own key.
        /// </summary>
        public static String PostRange1
        {
            set
            {

                AppSettings.AddOrUpdateValue(nameof(PostRange1), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(PostRange1), string.Empty);
            }
        }

        public static String PostRange2
        {
            set
            {

                AppSettings.AddOrUpdateValue(nameof(PostRange2), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(PostRange2), string.Empty);
            }
        }

        public static String PostRange3
        {
            set
            {

                AppSettings.AddOrUpdateValue(nameof(PostRange3), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(PostRange3), string.Empty);
            }
        }

        public static String PostRange4
        {
            set
            {

                AppSettings.AddOrUpdateValue(nameof(PostRange4), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(PostRange4), string.Empty);
            }
        }

        /// <summary>
        /// The key keeps the underscore, "App_Id". The value is empty until first written.
        /// </summary>
        public static String App_Id
        {
            set
            {
                AppSettings.AddOrUpdateValue(nameof(App_Id), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(App_Id), string.Empty);
            }
        }

        /// <summary>
        /// The only setting typed as object.
        /// </summary>
        public static Object SOUNDNAMELIST
        {
            set
            {
                // The cast to dynamic makes the AddOrUpdateValue overload be chosen at run time
                // from the value's actual type, so a string is stored as a string. A type with no
                // matching overload fails at run time with a binder exception.
                AppSettings.AddOrUpdateValue(nameof(SOUNDNAMELIST), (dynamic)value);
            }
            get
            {
                // The empty-string default selects the string overload, so reads come back as a
                // string boxed as object.
                return AppSettings.GetValueOrDefault(nameof(SOUNDNAMELIST), "");
            }
        }

        /// <summary>
        /// Volume is kept as text with an empty default, so callers must parse it and handle the
        /// blank case.
        /// </summary>
        public static String MaxVolume
        {
            set
            {
                AppSettings.AddOrUpdateValue(nameof(MaxVolume), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(MaxVolume), string.Empty);
            }
        }

        /// <summary>
        /// Table name text, empty until written.
        /// </summary>
        public static String TABLENAME
        {
            set
            {
                AppSettings.AddOrUpdateValue(nameof(TABLENAME), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(TABLENAME), string.Empty);
            }
        }
        /// <summary>
        /// Stored as text under the all-caps key and empty until written.
        /// </summary>
        public static String RUMMYTABLEBGIMAGE
        {
            set
            {
                AppSettings.AddOrUpdateValue(nameof(RUMMYTABLEBGIMAGE), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(RUMMYTABLEBGIMAGE), string.Empty);
            }
        }

        /// <summary>
        /// CARDDECK and BACKCARDNAME are independent keys, and each reads empty until written.
        /// </summary>
        public static String CARDDECK
        {
            set
            {
                AppSettings.AddOrUpdateValue(nameof(CARDDECK), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(CARDDECK), string.Empty);
            }
        }

        public static String BACKCARDNAME
        {
            set
            {
                AppSettings.AddOrUpdateValue(nameof(BACKCARDNAME), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(BACKCARDNAME), string.Empty);
            }
        }

        /// <summary>
        /// An empty string when unset, so a language value must be stored before this yields one.
        /// </summary>
        public static String Lang
        {
            set
            {
                AppSettings.AddOrUpdateValue(nameof(Lang), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(Lang), string.Empty);
            }
        }

        /// <summary>
        /// The flags from IsDisablePopup through IsAllIn each default to false under their own
        /// keys.
        /// </summary>
        public static Boolean IsDisablePopup
        {
            set
            {
                AppSettings.AddOrUpdateValue(nameof(IsDisablePopup), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(IsDisablePopup), false);
            }
        }

        public static Boolean IsEnableSponsor
        {
            set
            {
                AppSettings.AddOrUpdateValue(nameof(IsEnableSponsor), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(IsEnableSponsor), false);
            }
        }

        public static Boolean IsPopTable
        {
            set
            {
                AppSettings.AddOrUpdateValue(nameof(IsPopTable), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(IsPopTable), false);
            }
        }

        public static Boolean IsBlockInvite
        {
            set
            {
                AppSettings.AddOrUpdateValue(nameof(IsBlockInvite), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(IsBlockInvite), false);
            }
        }

        /// <summary>
        /// A separate key from IsPlayerAllIn further down; writing one does not change the other.
        /// </summary>
        public static Boolean IsAllIn
        {
            set
            {
                AppSettings.AddOrUpdateValue(nameof(IsAllIn), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(IsAllIn), false);
            }
        }

        /// <summary>
        /// DColor, PColor, WColor and FColor are plain text under their own keys, empty until set.
        /// Their format is whatever callers write.
        /// </summary>
        public static String DColor
        {
            set
            {
                AppSettings.AddOrUpdateValue(nameof(DColor), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(DColor), string.Empty);
            }
        }

        public static String PColor
        {
            set
            {
                AppSettings.AddOrUpdateValue(nameof(PColor), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(PColor), string.Empty);
            }
        }

        public static String WColor
        {
            set
            {
                AppSettings.AddOrUpdateValue(nameof(WColor), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(WColor), string.Empty);
            }
        }

        public static String FColor
        {
            set
            {
                AppSettings.AddOrUpdateValue(nameof(FColor), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(FColor), string.Empty);
            }
        }
        /// <summary>
        /// FontSize, ChatFontSize and ChatFontSizeText are three distinct keys, and writing one
        /// does not change the others.
        /// </summary>
        public static String FontSize
        {
            set
            {
                AppSettings.AddOrUpdateValue(nameof(FontSize), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(FontSize), string.Empty);
            }
        }


        /// <summary>
        /// Reads false until set.
        /// </summary>
        public static Boolean DisableEmoticons
        {
            set
            {
                AppSettings.AddOrUpdateValue(nameof(DisableEmoticons), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(DisableEmoticons), false);
            }
        }

        /// <summary>
        /// Text with an empty default, kept apart from the ChatFontSize key.
        /// </summary>
        public static String ChatFontSizeText
        {
            set
            {
                AppSettings.AddOrUpdateValue(nameof(ChatFontSizeText), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(ChatFontSizeText), string.Empty);
            }
        }

        /// <summary>
        /// The flags from IsTurnEnd through IsPlayerAllIn each default to false, one key per flag.
        /// </summary>
        public static Boolean IsTurnEnd
        {
            set
            {
                AppSettings.AddOrUpdateValue(nameof(IsTurnEnd), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(IsTurnEnd), false);
            }
        }

        public static Boolean IsCardShuffle
        {
            set
            {
                AppSettings.AddOrUpdateValue(nameof(IsCardShuffle), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(IsCardShuffle), false);
            }
        }

        public static Boolean IsYourTurn
        {
            set
            {
                AppSettings.AddOrUpdateValue(nameof(IsYourTurn), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(IsYourTurn), false);
            }
        }

        public static Boolean IsChipMove
        {
            set
            {
                AppSettings.AddOrUpdateValue(nameof(IsChipMove), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(IsChipMove), false);
            }
        }

        public static Boolean IsCardDeal
        {
            set
            {
                AppSettings.AddOrUpdateValue(nameof(IsCardDeal), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(IsCardDeal), false);
            }
        }

        public static Boolean IsPlayerCheck
        {
            set
            {
                AppSettings.AddOrUpdateValue(nameof(IsPlayerCheck), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(IsPlayerCheck), false);
            }
        }

        public static Boolean IsPlayerBet
        {
            set
            {
                AppSettings.AddOrUpdateValue(nameof(IsPlayerBet), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(IsPlayerBet), false);
            }
        }

        public static Boolean IsPlayerRaise
        {
            set
            {
                AppSettings.AddOrUpdateValue(nameof(IsPlayerRaise), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(IsPlayerRaise), false);
            }
        }


        public static Boolean IsPlayerFold
        {
            set
            {
                AppSettings.AddOrUpdateValue(nameof(IsPlayerFold), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(IsPlayerFold), false);
            }
        }

        public static Boolean IsPlayerAllIn
        {
            set
            {
                AppSettings.AddOrUpdateValue(nameof(IsPlayerAllIn), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(IsPlayerAllIn), false);
            }
        }

        /// <summary>
        /// The three mute flags are independent keys. Setting IsMuteAll does not write
        /// IsMuteGameSound or IsMuteEmojiSound here.
        /// </summary>
        public static Boolean IsMuteAll
        {
            set
            {
                AppSettings.AddOrUpdateValue(nameof(IsMuteAll), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(IsMuteAll), false);
            }
        }

        public static Boolean IsMuteGameSound
        {
            set
            {
                AppSettings.AddOrUpdateValue(nameof(IsMuteGameSound), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(IsMuteGameSound), false);
            }
        }

        public static Boolean IsMuteEmojiSound
        {
            set
            {
                AppSettings.AddOrUpdateValue(nameof(IsMuteEmojiSound), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(IsMuteEmojiSound), false);
            }
        }

        /// <summary>
        /// Stored under the all-caps key, false until set.
        /// </summary>
        public static Boolean EXACTBETTING
        {
            set
            {
                AppSettings.AddOrUpdateValue(nameof(EXACTBETTING), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(EXACTBETTING), false);
            }
        }
        /// <summary>
        /// MUSIC, VOICEMSG and TEXTMSG are independent bool keys, each false until set.
        /// </summary>
        public static Boolean MUSIC
        {
            set
            {
                AppSettings.AddOrUpdateValue(nameof(MUSIC), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(MUSIC), false);
            }
        }

        public static Boolean VOICEMSG
        {
            set
            {
                AppSettings.AddOrUpdateValue(nameof(VOICEMSG), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(VOICEMSG), false);
            }
        }

        public static Boolean TEXTMSG
        {
            set
            {
                AppSettings.AddOrUpdateValue(nameof(TEXTMSG), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(TEXTMSG), false);
            }
        }

        /// <summary>
        /// Reads false until set.
        /// </summary>
        public static Boolean IsRememberMe
        {
            set
            {

                AppSettings.AddOrUpdateValue(nameof(IsRememberMe), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(IsRememberMe), false);
            }
        }

        /// <summary>
        /// Defaults to true. The key is the identifier spelled exactly as IsAutopPostBlind, so
        /// renaming the property would make saved values read back as true.
        /// </summary>
        public static Boolean IsAutopPostBlind
        {
            set
            {

                AppSettings.AddOrUpdateValue(nameof(IsAutopPostBlind), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(IsAutopPostBlind), true);
            }
        }

        /// <summary>
        /// Persisted text for player notes. This class neither fills ObjPlayerNote from it nor
        /// saves that dictionary into it.
        /// </summary>
        public static String PlayerNoteData
        {
            set
            {
                AppSettings.AddOrUpdateValue(nameof(PlayerNoteData), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(PlayerNoteData), string.Empty);
            }
        }

        /// <summary>
        /// In-memory map of notes keyed by a long id. It is created once per process and never
        /// written to the store here, and as a public static Dictionary it has no locking of its
        /// own.
        /// </summary>
        public static Dictionary<long, PlayerNoteDetails> ObjPlayerNote = new Dictionary<long, PlayerNoteDetails>();

        /// <summary>
        /// Text with an empty default, separate from FontSize and ChatFontSizeText.
        /// </summary>
        public static String ChatFontSize
        {
            set
            {
                AppSettings.AddOrUpdateValue(nameof(ChatFontSize), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(ChatFontSize), string.Empty);
            }
        }

        /// <summary>
        /// Reads false until set.
        /// </summary>
        public static Boolean IsRunItTwice
        {
            set
            {
                AppSettings.AddOrUpdateValue(nameof(IsRunItTwice), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(IsRunItTwice), false);
            }
        }


        /// <summary>
        /// Stored as text rather than as a bool, and empty when unset.
        /// </summary>
        public static String ShowLangPopup
        {
            set
            {
                AppSettings.AddOrUpdateValue(nameof(ShowLangPopup), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(ShowLangPopup), string.Empty);
            }
        }


        /// <summary>
        /// Reads false until set.
        /// </summary>
        public static Boolean IsHideHandStrength
        {
            set
            {
                AppSettings.AddOrUpdateValue(nameof(IsHideHandStrength), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(IsHideHandStrength), false);
            }
        }

        /// <summary>
        /// All three gesture flags default to true, so each reads true until false is written.
        /// </summary>
        public static Boolean IsShowGameTableGestures
        {
            set
            {
                AppSettings.AddOrUpdateValue(nameof(IsShowGameTableGestures), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(IsShowGameTableGestures), true);
            }
        }

        public static Boolean IsShowGameLobbyGestures
        {
            set
            {
                AppSettings.AddOrUpdateValue(nameof(IsShowGameLobbyGestures), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(IsShowGameLobbyGestures), true);
            }
        }

        public static Boolean IsShowTourneyLobbyGestures
        {
            set
            {
                AppSettings.AddOrUpdateValue(nameof(IsShowTourneyLobbyGestures), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(IsShowTourneyLobbyGestures), true);
            }
        }

        /// <summary>
        /// Integer setting read through the int overload, 0 when never written.
        /// </summary>
        public static int GiftVersionCode
        {
            set
            {
                AppSettings.AddOrUpdateValue(nameof(GiftVersionCode), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(GiftVersionCode), 0);
            }
        }

        /// <summary>
        /// Three pot bet values stored as text with empty defaults, separate from the slider
        /// presets above.
        /// </summary>
        public static String ActionBtnBetValueInPot1
        {
            set
            {
                AppSettings.AddOrUpdateValue(nameof(ActionBtnBetValueInPot1), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(ActionBtnBetValueInPot1), string.Empty);
            }
        }

        public static String ActionBtnBetValueInPot2
        {
            set
            {
                AppSettings.AddOrUpdateValue(nameof(ActionBtnBetValueInPot2), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(ActionBtnBetValueInPot2), string.Empty);
            }
        }

        public static String ActionBtnBetValueInPot3
        {
            set
            {
                AppSettings.AddOrUpdateValue(nameof(ActionBtnBetValueInPot3), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(ActionBtnBetValueInPot3), string.Empty);
            }
        }

        /// <summary>
        /// Raise button values one to three use their own keys, distinct from
        /// RaiseSliderUpperValue1 to 3.
        /// </summary>
        public static String RaiseBtnBetValue1
        {
            set
            {
                AppSettings.AddOrUpdateValue(nameof(RaiseBtnBetValue1), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(RaiseBtnBetValue1), string.Empty);
            }

        }
        public static String RaiseBtnBetValue2
        {
            set
            {
                AppSettings.AddOrUpdateValue(nameof(RaiseBtnBetValue2), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(RaiseBtnBetValue2), string.Empty);
            }

        }
        public static String RaiseBtnBetValue3
        {
            set
            {
                AppSettings.AddOrUpdateValue(nameof(RaiseBtnBetValue3), value);
            }
            get
            {
                return AppSettings.GetValueOrDefault(nameof(RaiseBtnBetValue3), string.Empty);
            }

        }
    }
}
