using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace MobileScanner.Models
{
	/// <summary>
	/// AwaitablePage
	/// </summary>
	public class AwaitableContentPageTemplate : ContentPage
	{
        /// <summary>
        /// Returns a task that resolves when this page is closed.
        /// </summary>
        public Task<bool> PageClosedTask
        {
            get
            {
                return tcs.Task;
            }
        }

        /// <summary>
        /// Used to track if the page is popped.
        /// </summary>
		TaskCompletionSource<bool> tcs { get; set; }

        /// <summary>
        /// Base Constructor for awaitable page.
        /// </summary>
        /// <param name="result">State object passed to the task completion source.</param>
		public AwaitableContentPageTemplate(bool result) 
        {
			// The bool is passed as the task's state object, not as its result. The task stays
			// incomplete until the page disappears or is popped.
			tcs = new TaskCompletionSource<bool>(result);
		}

        /// <summary>
        /// On page disappearing (Popping)
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Only a page that has left the navigation and modal stacks is closed; one that another
            // page covers stays open. TrySetResult lets only the first completion take effect. Any
            // later disappear or pop leaves the finished task unchanged.
            if (!Navigation.NavigationStack.Contains(this) && !Navigation.ModalStack.Contains(this))
                tcs.TrySetResult(popResult);//true, or the result the Pop was called with
        }

        bool popResult = true;

        /// <summary>
        /// Pops the page and completes the closed task.
        /// </summary>
        /// <param name="result">The result that the Pop was called with.</param>
        /// <returns></returns>
        public async Task PopAwaitableAsync(bool result) 
        {
            popResult = result;
            // Popping raises OnDisappearing, which completes the task with this result.
            await this.Navigation.PopAsync();
            tcs.TrySetResult(result);
        }
	}
}
