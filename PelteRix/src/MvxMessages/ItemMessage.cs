/*
 * Messenger message handing a selected ListItem to subscribers; the item is fixed at construction
 * by its private setter.
 */
using MvvmCross.Plugin.Messenger;
using PelteRix.Models.ListItem;

namespace PelteRix.MvxMessages
{
    public class ItemMessage : MvxMessage
    {
        public ItemMessage(object sender, ListItem _selectedItem) : base(sender)
        {
            SelectedItem = _selectedItem;
        }
        public ListItem SelectedItem { get; private set; }
    }
}
