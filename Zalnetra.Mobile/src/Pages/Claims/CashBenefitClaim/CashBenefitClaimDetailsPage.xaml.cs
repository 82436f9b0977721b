/*
 * Code-behind that keeps the page's stack of benefit blocks in step with the page model's benefit
 * list and fades the page in when it appears. When the model raises BenefitAdded, the page builds
 * a CashBenefitClaimDetailsView bound to the newest item and to page-model properties, inserts it
 * ahead of the trailing padding element, fades it in and scrolls to it. When the model raises
 * BenefitRemoved, the page takes out the child at the reported index and scrolls to the block
 * before it. Handlers are attached when a binding context arrives or the page appears, and
 * detached on disappearing.
 */
using MvvmCross.Forms.Presenters.Attributes;
using Zalnetra.Mobile.Controls.CashBenefitControls;
using Zalnetra.Mobile.Convertors;
using Zalnetra.Mobile.Models;
using Zalnetra.Mobile.PageModels.Claims.CashBenefitClaim;
using Zalnetra.Mobile.Pages.Base;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalnetra.Mobile.Pages.Claims.CashBenefitClaim
{
    [XamlCompilation(XamlCompilationOptions.Skip)]
    public partial class CashBenefitClaimDetailsPage : BaseContentPage<CashBenefitClaimDetailsPageModel>
    {
        /// <summary>
        /// Set true once the handlers are attached to the model's events and false once they are
        /// detached; OnAppearing checks it so it does not attach them a second time.
        /// </summary>
        bool _eventsSubscribed;

        public CashBenefitClaimDetailsPage()
        {
            InitializeComponent();

            // Starts invisible so the appearing animation can reveal it.
            MainContainer.Opacity = 0;

            _eventsSubscribed = false;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await Task.Delay(500);

            await AnimationHelper.AppearingAnimation(MainContainer);

            // Reattaches handlers that OnDisappearing detached on the way out of the page.
            if (!_eventsSubscribed && BindingContext != null)
            {
                // The page model is reached through BindingContext.DataContext, not BindingContext
                // itself, and the cast throws if it is another type.
                var model = (CashBenefitClaimDetailsPageModel)BindingContext.DataContext;
                model.BenefitAdded += Model_BenefitAdded;
                model.BenefitRemoved += Model_BenefitRemoved;
                _eventsSubscribed = true;
            }
        }

        /// <summary>
        /// Attaches the handlers whenever a non-null binding context arrives, before the base class
        /// processes the change.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            if (BindingContext != null)
            {
                var model = (CashBenefitClaimDetailsPageModel)BindingContext.DataContext;

                model.BenefitAdded += Model_BenefitAdded;
                model.BenefitRemoved += Model_BenefitRemoved;

                _eventsSubscribed = true;
            }

            base.OnBindingContextChanged();
        }

        protected override void OnDisappearing()
        {
            // Hides the container again so the next OnAppearing fades it in from zero.
            MainContainer.Opacity = 0;

            var model = (CashBenefitClaimDetailsPageModel)this.BindingContext.DataContext;
            model.BenefitAdded -= Model_BenefitAdded;
            model.BenefitRemoved -= Model_BenefitRemoved;

            _eventsSubscribed = false;

            base.OnDisappearing();
        }

        /// <summary>
        /// The event args are not read: the new block is bound to the last entry of BenefitItems,
        /// so the model must append the item before raising the event.
        /// </summary>
        private void Model_BenefitAdded(object sender, BenefitAddedEventArgs e)
        {
            var model = (CashBenefitClaimDetailsPageModel)this.BindingContext.DataContext;

            var blockAdded = new CashBenefitClaimDetailsView();
            blockAdded.Opacity = 0;

            var benefitAdded = model.BenefitItems[(model.BenefitItems.Count - 1)];

            Device.BeginInvokeOnMainThread(async () =>
            {
                blockAdded.BindingContext = benefitAdded;
                blockAdded.MemberPathAvailable = "Description";
                blockAdded.SetBinding(CashBenefitClaimDetailsView.TitleProperty, new Binding(nameof(benefitAdded.Title), source: benefitAdded));
                blockAdded.SetBinding(CashBenefitClaimDetailsView.AvailableItemsProperty, new Binding(nameof(benefitAdded.AvailableItems), source: benefitAdded));
                blockAdded.SetBinding(CashBenefitClaimDetailsView.SelectedAvailableItemProperty, new Binding(nameof(benefitAdded.SelectedAvailableItem), source: benefitAdded));
                blockAdded.SetBinding(CashBenefitClaimDetailsView.DateTitleProperty, new Binding(nameof(benefitAdded.TreatmentDateText), source: benefitAdded));
                blockAdded.SetBinding(CashBenefitClaimDetailsView.SelectedDateProperty, new Binding(nameof(benefitAdded.TreatmentDate), source: benefitAdded));
                blockAdded.SetBinding(CashBenefitClaimDetailsView.DateErrorMsgProperty, new Binding(nameof(benefitAdded.TreatmentDateErrorText), source: benefitAdded));
                // Amount visibility follows the page model rather than the item, so the amount is
                // shown only while IsNewBaby is false.
                blockAdded.SetBinding(CashBenefitClaimDetailsView.IsVisibleAmountProperty, new Binding(nameof(model.IsNewBaby), converter: new InvertedBooleanConvertor(), source: model));
                blockAdded.SetBinding(CashBenefitClaimDetailsView.AmountTitleProperty, new Binding(nameof(benefitAdded.AmountText), source: benefitAdded));
                blockAdded.SetBinding(CashBenefitClaimDetailsView.AmountProperty, new Binding(nameof(benefitAdded.AmountString), source: benefitAdded));
                blockAdded.SetBinding(CashBenefitClaimDetailsView.AmountErrorMsgProperty, new Binding(nameof(benefitAdded.AmountErrorText), source: benefitAdded));
                // The remove command is the page model's, shared by every block, while CanRemove
                // comes from each item.
                blockAdded.SetBinding(CashBenefitClaimDetailsView.RemoveCommandProperty, new Binding(nameof(model.RemoveCommand), source: model));
                blockAdded.SetBinding(CashBenefitClaimDetailsView.CanRemoveProperty, new Binding(nameof(benefitAdded.CanRemove), source: benefitAdded));
                // Date limits come from the page model, with MaximumDate as the upper bound and
                // BenefitStartDate as the lower one.
                blockAdded.SetBinding(CashBenefitClaimDetailsView.MaximumDateProperty, new Binding(nameof(model.MaximumDate), source: model));
                blockAdded.SetBinding(CashBenefitClaimDetailsView.MinimumDateProperty, new Binding(nameof(model.BenefitStartDate), source: model));

                // The last child is BenefitsPadding, so it is taken off, the block goes in at the
                // new item's index and the padding is added back. With three items, blocks sit at
                // 0 and 1 plus padding; the new block lands at 2 and the padding at 3.
                BenefitsContainer.Children.RemoveAt(BenefitsContainer.Children.Count - 1);
                BenefitsContainer.Children.Insert((model.BenefitItems.Count - 1), blockAdded);
                BenefitsContainer.Children.Add(BenefitsPadding);

                // The 100 ms fade matches the delay after it; iOS waits a further 500 ms before
                // scrolling.
                blockAdded?.FadeTo(1, 100, Easing.SinInOut);
                await Task.Delay(100);

                if (Device.RuntimePlatform == Device.iOS)
                    await Task.Delay(500);

                // A lone first block is not scrolled to.
                if (model.BenefitItems.Count > 1)
                {
                    await BenefitsScrollView.ScrollToAsync(blockAdded, ScrollToPosition.Start, true);
                }
            });
        }

        /// <summary>
        /// e.BenefitIndex is used directly as a child index, so blocks must sit at the same
        /// positions as their items. The fade is not awaited, so the block leaves the container as
        /// soon as the fade starts.
        /// </summary>
        private void Model_BenefitRemoved(object sender, BenefitAddedEventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                var blockToRemove = BenefitsContainer.Children[e.BenefitIndex];

                blockToRemove?.FadeTo(0, 500, Easing.SinInOut);

                BenefitsContainer.Children.Remove(blockToRemove);

                // Scrolls to the block just above the removed one. Removing index 2 scrolls to
                // child 1, and removing index 0 scrolls nowhere.
                if (e.BenefitIndex > 0)
                {
                    var previousBlock = BenefitsContainer.Children[e.BenefitIndex - 1];

                    await BenefitsScrollView.ScrollToAsync(previousBlock, ScrollToPosition.Start, true);
                }

            });
        }
    }
}
