// Stand-in for gong-wpf-dragdrop, which no registry here serves: the drop side that
// RoomControllerUpgrade uses, written from its callers.
using System.Windows;

namespace GongSolutions.Wpf.DragDrop
{
    public interface IDropInfo
    {
        object Data { get; }
        DragDropEffects Effects { get; set; }
    }

    public interface IDropTarget
    {
        void DragOver(IDropInfo dropInfo);
        void Drop(IDropInfo dropInfo);
    }

    /// <summary>
    /// Attached properties by which a view hands the DragOver and Drop events of an element to its
    /// DropHandler.
    /// </summary>
    public static class DragDrop
    {
        public static readonly DependencyProperty IsDropTargetProperty = DependencyProperty.RegisterAttached(
            "IsDropTarget", typeof(bool), typeof(DragDrop), new PropertyMetadata(false, OnIsDropTargetChanged));

        public static readonly DependencyProperty DropHandlerProperty = DependencyProperty.RegisterAttached(
            "DropHandler", typeof(IDropTarget), typeof(DragDrop));

        public static bool GetIsDropTarget(UIElement element)
        {
            return (bool)element.GetValue(IsDropTargetProperty);
        }

        public static void SetIsDropTarget(UIElement element, bool value)
        {
            element.SetValue(IsDropTargetProperty, value);
        }

        public static IDropTarget GetDropHandler(UIElement element)
        {
            return (IDropTarget)element.GetValue(DropHandlerProperty);
        }

        public static void SetDropHandler(UIElement element, IDropTarget value)
        {
            element.SetValue(DropHandlerProperty, value);
        }

        private static void OnIsDropTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = (UIElement)d;
            element.DragOver -= OnDragOver;
            element.Drop -= OnDrop;
            element.AllowDrop = (bool)e.NewValue;
            if (element.AllowDrop)
            {
                element.DragOver += OnDragOver;
                element.Drop += OnDrop;
            }
        }

        private static void OnDragOver(object sender, DragEventArgs e)
        {
            var dropInfo = new DropInfo(e.Data);
            // With no DropHandler set, Effects stays None here, refusing the drop;
            // gong-wpf-dragdrop falls back to its default drop handler instead.
            GetDropHandler((UIElement)sender)?.DragOver(dropInfo);
            e.Effects = dropInfo.Effects;
            e.Handled = true;
        }

        private static void OnDrop(object sender, DragEventArgs e)
        {
            GetDropHandler((UIElement)sender)?.Drop(new DropInfo(e.Data));
            e.Handled = true;
        }

        private class DropInfo : IDropInfo
        {
            public DropInfo(object data)
            {
                Data = data;
            }

            public object Data { get; }
            public DragDropEffects Effects { get; set; }
        }
    }
}
