/*
 * Gives the Fluent ribbon's window-command strip its own UI Automation peer while keeping the base
 * control's look. The peer reports the strip as a Group and builds its child list by walking the
 * visual tree. Each descendant that supplies its own peer becomes a direct child. Descendants
 * without a peer are searched further down, so nested buttons still reach screen readers.
 */
namespace Draritix.Authenticator {
    public class AccessibleWindowCommands : Fluent.WindowCommands {
        public AccessibleWindowCommands() {
            // Points the Style at the resource keyed by the base type, so this subclass is drawn
            // with the stock WindowCommands style.
            base.SetResourceReference(System.Windows.FrameworkElement.StyleProperty, typeof(Fluent.WindowCommands));
        }
        protected override System.Windows.Automation.Peers.AutomationPeer OnCreateAutomationPeer() {
            return new AccessibleWindowCommands.Localization(this);
        }
        private sealed class Localization : System.Windows.Automation.Peers.FrameworkElementAutomationPeer {
            public Localization(AccessibleWindowCommands owner) : base(owner) {
            }
            protected override System.Windows.Automation.Peers.AutomationControlType GetAutomationControlTypeCore() {
                return System.Windows.Automation.Peers.AutomationControlType.Group;
            }
            protected override string GetClassNameCore() {
                return "WindowCommands";
            }
            /// <summary>
            /// Returns null rather than an empty list when the walk finds nothing, so the strip is
            /// reported as having no children.
            /// </summary>
            protected override System.Collections.Generic.List<System.Windows.Automation.Peers.AutomationPeer> GetChildrenCore() {
                Fluent.WindowCommands commands = (Fluent.WindowCommands)base.Owner;
                System.Collections.Generic.List<System.Windows.Automation.Peers.AutomationPeer> peers = new System.Collections.Generic.List<System.Windows.Automation.Peers.AutomationPeer>();
                CollectChildPeers(commands, commands.ItemsControl, peers);
                if (peers.Count != 0) {
                    return peers;
                }
                return null;
            }
            /// <summary>
            /// Depth-first walk: an element that yields a peer is added and not descended into, and
            /// anything else is searched recursively.
            /// </summary>
            private static void CollectChildPeers(System.Windows.DependencyObject parent, System.Windows.DependencyObject itemsHost, System.Collections.Generic.List<System.Windows.Automation.Peers.AutomationPeer> peers) {
                for (int count = System.Windows.Media.VisualTreeHelper.GetChildrenCount(parent), index = 0; index < count; index++) {
                    System.Windows.DependencyObject child = System.Windows.Media.VisualTreeHelper.GetChild(parent, index);
                    System.Windows.Automation.Peers.AutomationPeer peer;
                    System.Windows.UIElement element = child as System.Windows.UIElement;
                    // The items host is never given a peer of its own, even though it is a
                    // UIElement. The walk goes through it, so its item containers appear as direct
                    // children of the group.
                    peer = element != null && child != itemsHost ? System.Windows.Automation.Peers.UIElementAutomationPeer.CreatePeerForElement(element) : null;
                    if (peer != null) {
                        peers.Add(peer);
                    } else {
                        CollectChildPeers(child, itemsHost, peers);
                    }
                }
            }
        }
    }
}
