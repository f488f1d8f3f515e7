/*
 * Lets the user pick nodule positions on a thyroid diagram and keeps the echography's nodule list
 * in step with those picks. Each NodulePartImage matches one side and number. Its IsVisible flag
 * marks a chosen position, and ToRemove marks one the user has hidden. On Next, hidden nodules are
 * dropped (and deleted from the database if saved) and newly shown ones are added. Navigation then
 * goes to the first nodule's detail page or, when there are none, to the isthmus page.
 */
using garbeRex.Shared.Commands;
using garbeRex.Thyroid.Helpers;
using garbeRex.Thyroid.Models;
using garbeRex.Thyroid.Repository;
using garbeRex.Thyroid.Repository.Models;
using garbeRex.Thyroid.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace garbeRex.Thyroid.ViewModels
{
    public class NoduleGraphicalLocalizationPageViewModel : ViewModelBase
    {
        private readonly IDatabaseRepository _databaseRepository;

        private Echography _echography;

        private AsyncTapCommand _nextCommand;
        private Command<NodulePartImage> _showCommand;

        public NoduleGraphicalLocalizationPageViewModel()
        {
            _databaseRepository = TinyIoC.TinyIoCContainer.Current.Resolve<IDatabaseRepository>();
        }

        public List<NodulePartImage> NodulePartImages { get; set; }

        internal override Task InitializeAsync(NavigationParameters parameters)
        {
            // NodulePartImages must already be filled when this runs. Each stored nodule must
            // match exactly one image by side and number, or Single throws.
            _echography = (Echography)parameters["echography"];

            foreach (EchographyNodule nodule in _echography.Nodules)
            {
                NodulePartImage nodulePartImage = NodulePartImages.Single(npi => (int)npi.Side == nodule.NoduleSide && npi.Number == nodule.Number);
                nodulePartImage.IsVisible = true;
            }

            return Task.CompletedTask;
        }

        private async Task RemoveDeselectedNodulesAsync()
        {
            // ToRemove stays true once set, so the visibility check is what keeps a position that
            // was hidden and then shown again from being removed.
            List<NodulePartImage> toRemoveNodulePartImages = NodulePartImages.Where(s => s.IsVisible == false && s.ToRemove).ToList();
            if (toRemoveNodulePartImages.Any())
            {
                foreach (NodulePartImage toRemove in toRemoveNodulePartImages)
                {
                    EchographyNodule nodule = _echography.Nodules.FirstOrDefault(n => n.NoduleSide == (int)toRemove.Side && n.Number == toRemove.Number);
                    if (nodule != null)
                    {
                        // A nodule with Id 0 was never saved, so it is only dropped from the
                        // in-memory list. A saved nodule, say Id 5, is deleted from the database
                        // and then from the list.
                        if (nodule.Id > 0)
                        {
                            await _databaseRepository.DeleteEchographyNoduleAsync(nodule.Id);
                        }

                        _echography.Nodules.Remove(nodule);
                    }
                }
            }
        }

        private async Task AddNewSelectedNodulesAsync()
        {
            List<NodulePartImage> selectedNodulePartImages = NodulePartImages.Where(s => s.IsVisible).ToList();

            if (selectedNodulePartImages.Any())
            {
                foreach (NodulePartImage selected in selectedNodulePartImages)
                {
                    bool noduleExistent = _echography.Nodules.Any(n => n.NoduleSide == (int)selected.Side && n.Number == selected.Number);
                    if (!noduleExistent)
                    {
                        EchographyNodule nodule = new EchographyNodule { NoduleSide = (int)selected.Side, Number = selected.Number };
                        _echography.Nodules.Add(nodule);

                        // For a new echography (Id 0), the nodule is only kept in memory, as there
                        // is no echography id to link it to yet. For a stored echography, it is
                        // saved at once with that id.
                        if (!IsNewEchography)
                        {
                            await SaveNewNoduleAsync(nodule);
                        }
                    }
                }
            }
        }

        private bool IsNewEchography => _echography.Id == 0;

        private async Task SaveNewNoduleAsync(EchographyNodule nodule)
        {
            nodule.EchographyId = _echography.Id;
            await _databaseRepository.SaveEchographyNoduleAsync(nodule);
        }

        public AsyncTapCommand NextCommand => _nextCommand ?? (_nextCommand = new AsyncTapCommand(async () => { await NavigateToNextPageAsync(); }, 1000));

        private async Task NavigateToNextPageAsync()
        {
            await RemoveDeselectedNodulesAsync();

            await AddNewSelectedNodulesAsync();

            EchographyNodule echographyNodule = FindEchographyNoduleToNavigateTo();            

            NavigationParameters navigationParameters = new NavigationParameters
            {
                { "echography", _echography }
            };

            if (echographyNodule != null)
            {
                navigationParameters.Add("echographyNodule", echographyNodule);
                await NavigationService.PushAsync<EchoFplPage>(navigationParameters);
            }
            else
            {
                await NavigationService.PushAsync<EchoThyroidIsthmusPage>(navigationParameters);
            }                
        }

        private EchographyNodule FindEchographyNoduleToNavigateTo()
        {
            // The right side comes first, lowest number first; the left side is used only when no
            // right nodule exists. Example: nodules Right 3, Right 2 and Left 1 give Right 2.
            EchographyNodule nextNodule = _echography.Nodules.Where(n => n.NoduleSide == (int)NoduleSide.Right).OrderBy(n => n.Number).FirstOrDefault();
            if (nextNodule == null)
            {
                nextNodule = _echography.Nodules.Where(n => n.NoduleSide == (int)NoduleSide.Left).OrderBy(n => n.Number).FirstOrDefault();
            }

            return nextNodule;
        }

        public Command<NodulePartImage> ShowCommand => _showCommand ?? (_showCommand = new Command<NodulePartImage>(Show));

        private void Show(NodulePartImage nodulePartImage)
        {
            // Hiding a shown image flags it for removal on Next; showing a hidden one only flips
            // its visibility.
            if (nodulePartImage.IsVisible)
            {
                nodulePartImage.ToRemove = true;
            }

            nodulePartImage.IsVisible = !nodulePartImage.IsVisible;
        }
    }
}
