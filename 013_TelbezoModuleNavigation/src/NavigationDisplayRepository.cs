/*
 * Keeps the set of shown displays in step with the navigation facade's current URI. The facade's
 * CurrentUri change and each session state change trigger one matching pass. That pass reads the
 * display factories registered for that URI, removes displays no longer wanted and creates the
 * missing ones at their sorted position. Dispose detaches both sources and runs one last pass with
 * no facade, which removes every display still held.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Telbezo.Common;
using Telbezo.Infrastructure.Navigation;
using Telbezo.Infrastructure.Session;

namespace Telbezo.Module.Navigation
{
    public class NavigationDisplayRepository : DisplayRepositoryBase
    {
        /// <summary>
        /// Pairs each created display with its factory Id, kept in display order; a key present
        /// here means that display is already shown.
        /// </summary>
        private List<KeyValuePair<int, object>> _dictionary;
        private INavigationFacade _navFacade;
        private ISessionController _sessionController;

        /// <summary>
        /// The facade is subscribed without a null check, so it must be non-null here; the session
        /// controller may be null. The closing call shows the displays for whatever URI is current
        /// at construction.
        /// </summary>
        public NavigationDisplayRepository(INavigationFacade navFacade, ISessionController sessionController) : base(true)
        {
            _dictionary = new List<KeyValuePair<int, object>>();
            _navFacade = navFacade;
            _navFacade.PropertyChanged += _navFacade_PropertyChanged;
            _sessionController = sessionController;
            if(sessionController!=null)
                sessionController.OnStateChanged += SessionController_OnStateChanged;
            MatchShouldDisplayWithDisplayed();
        }

        private void _navFacade_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(_navFacade.CurrentUri))
                MatchShouldDisplayWithDisplayed();
        }

        private void SessionController_OnStateChanged(object sender, EventArgs e)
        {
            MatchShouldDisplayWithDisplayed();
        }

        /// <summary>
        /// After Dispose the facade is null, so this yields nothing and a pass removes all
        /// displays.
        /// </summary>
        private IEnumerable<NavItemForDisplays> GetDisplayFactories()
        {
            if (_navFacade != null)
                return _navFacade.GetCurrentNavigationItems().OfType<NavItemForDisplays>();
            else
                return new NavItemForDisplays[0];
        }
        /// <summary>
        /// StartPause and StopPause bracket the whole pass, and the finally block keeps them paired
        /// even when a step throws. The exception is only logged, so _dictionary can be left partly
        /// updated.
        /// </summary>
        private void MatchShouldDisplayWithDisplayed()
        {
            StartPause();
            try
            {
                var navUri = _navFacade?.CurrentUri;
                // Items are ordered by Sort before flattening, so this list fixes the display
                // order. Only factories whose NavUri key equals the current URI are kept, and each
                // is reduced to its Id and holder.
                var displaysFactories = GetDisplayFactories().OrderBy(x=>x.Sort).SelectMany(x => x.Factories).Where(x => x.Key == navUri).Select(x => new {Key = x.Value.Id, FactoryHolder = x.Value }).ToList();
                //удаляем лишние
                foreach (var pair in _dictionary.Where(x => !displaysFactories.Any(df=>df.Key==x.Key)).ToList())
                {
                    RemoveDisplay(pair.Value);
                    _dictionary.Remove(pair);
                }
                //добавляем недостающие
                int z = 0;
                foreach (var shouldDisplay in displaysFactories)
                {
                    if (_dictionary.Any(x => x.Key == shouldDisplay.Key))
                        z += _dictionary.Count(x => x.Key == shouldDisplay.Key);
                    else
                    {
                        var display = shouldDisplay.FactoryHolder.Create();
                        // A factory that returns null is not recorded, so the next pass tries it
                        // again.
                        if (display != null)
                        {
                            _dictionary.Add(new KeyValuePair<int, object>(shouldDisplay.Key, display));
                            AddDisplay(display, z);
                            z++;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.Log().Error(ex);
            }
            finally
            {
                StopPause();
            }

        }

        /// <summary>
        /// Unsubscribing and nulling the fields first makes the following pass see no factories, so
        /// it tears down every display.
        /// </summary>
        public void Dispose()
        {
            if (_navFacade != null)
            {
                _navFacade.PropertyChanged -= _navFacade_PropertyChanged;
                _navFacade = null;
            }
            if (_sessionController != null)
            {
                _sessionController.OnStateChanged -= SessionController_OnStateChanged;
                _sessionController = null;
            }
            MatchShouldDisplayWithDisplayed();

            if (_dictionary != null)
            {
                // Entries can remain only if a removal threw during that final pass, since the
                // error was caught and logged.
                if (_dictionary.Any())
                    this.Log().Warn("NavigationDisplayRepository.Dispose: _dictionary.Any()!");
                _dictionary = null;
            }
        }
    }
}
