/*
 * Backs the bonus page by fetching the user's bonus list from the web service. The fetch runs once
 * when the page is built and again on each pull-to-refresh. IsBusy covers every load, while
 * IsRefreshing is only raised by the refresh command.
 */
using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.WebCall;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace CallaLio.ViewModels.Bonus
{
    /// <summary>
    /// The bonus page: the skin's live bonuses, loaded on creation and on pull to refresh.
    /// </summary>
    public class BonusViewModel : ChangePropertyClass
    {
        List<BonusDetails> _BonusList;
        public List<BonusDetails> BonusList { get => _BonusList; set => SetProperty(ref _BonusList, value); }

        bool _IsBusy;
        public bool IsBusy { get => _IsBusy; set => SetProperty(ref _IsBusy, value); }

        bool _IsRefreshing;
        public bool IsRefreshing { get => _IsRefreshing; set => SetProperty(ref _IsRefreshing, value); }

        public ICommand RefreshCommand { get; }

        public BonusViewModel()
        {
            // IsRefreshing is raised before the load and lowered only after it finishes. This
            // keeps the pull spinner turning for the whole request.
            RefreshCommand = new Command(async () =>
            {
                IsRefreshing = true;
                await GetBonusList();
                IsRefreshing = false;
            });
            // This call is not awaited, so the constructor returns before the list arrives.
            // GetBonusList catches its own errors, so a failure does not escape here.
            GetBonusList();
        }

        public async Task GetBonusList()
        {
            try
            {
                IsBusy = true;
                // The request uses the logged-in user's id and skin, so App.objMainUserViewModel
                // must be set before this page is built.
                var request = new UserRequest { UserId = App.objMainUserViewModel.UserId, SkinID = App.objMainUserViewModel.SkinID };
                string reply = await WebServiceCall.GetDataFromAPI("GetBonusList", request);
                // Only a reply that is a JSON array is deserialized. Null or error text leaves the
                // previous BonusList in place.
                if (reply != null && reply.TrimStart().StartsWith("["))
                    BonusList = JsonConvert.DeserializeObject<List<BonusDetails>>(reply);
            }
            catch (Exception ex)
            {
                // A failed request or parse is only logged, and the page keeps its last list.
                ModCommon.TraceLog("Error BonusViewModel-GetBonusList " + ex.Message);
            }
            finally
            {
                // Running this in finally clears the busy flag even when the call throws.
                IsBusy = false;
            }
        }
    }
}
