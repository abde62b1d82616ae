/*
 * Builds every concrete Page type in the app assembly with its parameterless constructor. Where
 * the presenter maps a page to a view model, the test also builds that view model through the IoC
 * container and sets it as the page's BindingContext. Each failure is collected rather than
 * thrown, so one run names every broken page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross;
using MvvmCross.Forms.Presenters;
using Xamarin.Forms;
using Xunit;

namespace PelteRix.Tests
{
    public class PagesTests
    {
        /// <summary>Missing resource keys and types only show when a page is built.</summary>
        [Fact]
        public void EveryPage_BuildsWithItsViewModel()
        {
            InProcess.Start();
            // An App is constructed only when none is current yet, so earlier tests in the same
            // process keep theirs.
            if (Application.Current == null)
                new App();
            var failures = new List<string>();
            foreach (var pageType in typeof(App).Assembly.GetTypes().Where(t => !t.IsAbstract && typeof(Page).IsAssignableFrom(t)))
            {
                try
                {
                    var page = (Page)Activator.CreateInstance(pageType);
                    var viewModelType = MvxFormsPagePresenter.ViewModelTypeOf(pageType);
                    if (viewModelType != null)
                        page.BindingContext = Mvx.IoCProvider.IoCConstruct(viewModelType);
                }
                catch (Exception e)
                {
                    // Activator.CreateInstance wraps constructor exceptions in a
                    // TargetInvocationException, so the inner message is the useful one.
                    failures.Add(pageType.Name + ": " + (e.InnerException ?? e).Message);
                }
            }

            Assert.Empty(failures);
        }
    }
}
