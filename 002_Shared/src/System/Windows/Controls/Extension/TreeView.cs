/*
 * Finds the TreeViewItem that displays a given data item by walking a tree's containers. It
 * expands nodes so their child containers exist, then collapses the branches that did not hold the
 * item. The search recurses through GetTreeViewItem and uses FindVisualChild to locate an items
 * presenter when the template has none named ItemsHost. TreeViewVirtualizingStackPanel makes
 * virtualized children generate containers. The two DataContract classes describe column header
 * and column width settings.
 */
using System;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
namespace System.Windows.Controls.Extension
{
    /// <summary>
    /// Column header state: whether the column is shown, its title and its display position.
    /// </summary>
    [DataContract]
    public class ColumnHeaderItem
    {
        [DataMember]
        public bool IsEnabled { get; set; }
        [DataMember]

        public string Title { get; set; }
        [DataMember]
        public int DisplayIndex { get; set; }
    }
    [DataContract]
    public class ColumnWidthUnitType
    {
        [DataMember]
        public double Width { get; set; }
        [DataMember]

        public string Name { get; set; }
    }
    /// <summary>
    /// Exposes the protected BringIndexIntoView so the search can force a virtualized child to get
    /// a container.
    /// </summary>
    public class TreeViewVirtualizingStackPanel : VirtualizingStackPanel
    {
        public void BringIntoView(int index)
        {
            this.BringIndexIntoView(index);
        }
    }

    public static class TreeViewExtension
    {
        /// <summary>
        /// Depth-first search that returns the container whose DataContext is the same object
        /// reference as item, or null. Only the nodes along the path to the result are left
        /// expanded.
        /// </summary>
        public static TreeViewItem GetTreeViewItem(this ItemsControl container, Object item)
        {
            if (container != null)
            {
                if (container.DataContext == item)
                {
                    // If the matching container is not a TreeViewItem, such as the TreeView
                    // itself, the cast yields null.
                    return container as TreeViewItem;
                }
                // Expanding first is what makes the item generate its child containers.
                if (container is TreeViewItem && !((TreeViewItem)container).IsExpanded)
                {
                    container.SetValue(TreeViewItem.IsExpandedProperty, true);
                }
                // The named template part exists only once the template is applied, so the
                // template is applied before the lookup.
                container.ApplyTemplate();
                ItemsPresenter itemsPresenter = (ItemsPresenter)container.Template.FindName("ItemsHost", container);
                if (itemsPresenter != null)
                {
                    itemsPresenter.ApplyTemplate();
                }
                else
                {
                    itemsPresenter = FindVisualChild<ItemsPresenter>(container);
                    if (itemsPresenter == null)
                    {
                        // When the presenter is not there yet, a layout pass builds the visual
                        // tree before the second search.
                        container.UpdateLayout();
                        itemsPresenter = FindVisualChild<ItemsPresenter>(container);
                    }
                }
                // The panel hosting the items is taken as the presenter's first visual child.
                Panel itemsHostPanel = (Panel)VisualTreeHelper.GetChild(itemsPresenter, 0);

                // Reading Children makes the panel create its item container generator.
                var children = itemsHostPanel.Children;
                var virtualItemsHolder = itemsHostPanel as TreeViewVirtualizingStackPanel;
                for (int i = 0, count = container.Items.Count; i < count; i++)
                {
                    TreeViewItem subContainer;
                    if (virtualItemsHolder != null)
                    {
                        // A virtualized child has no container until it is brought into view.
                        virtualItemsHolder.BringIntoView(i);
                        subContainer = (TreeViewItem)container.ItemContainerGenerator.ContainerFromIndex(i);
                    }
                    else
                    {

                        subContainer = (TreeViewItem)container.ItemContainerGenerator.ContainerFromIndex(i);

                        subContainer.BringIntoView();
                    }
                    if (subContainer != null)
                    {
                        TreeViewItem resultContainer = subContainer.GetTreeViewItem(item);
                        if (resultContainer != null)
                        {

                            return resultContainer;
                        }
                        else
                        {
                            // A subtree that did not hold the item is collapsed again, which also
                            // undoes the expansion made at the start of that recursive call.
                            subContainer.IsExpanded = false;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Depth-first and pre-order: each child is tested before its own descendants and before
        /// later siblings, so the first match in tree order wins.
        /// </summary>
        static T FindVisualChild<T>(Visual visual) where T : Visual
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(visual); i++)
            {
                Visual child = (Visual)VisualTreeHelper.GetChild(visual, i);
                if (child != null)
                {
                    T correctlyTyped = child as T;
                    if (correctlyTyped != null)
                    {
                        return correctlyTyped;
                    }

                    T descendent = FindVisualChild<T>(child);
                    if (descendent != null)
                    {
                        return descendent;
                    }
                }
            }
            return null;
        }
    }
}
