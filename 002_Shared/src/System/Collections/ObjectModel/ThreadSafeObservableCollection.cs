/*
 * Raises collection-change notifications to each subscribed handler separately, so a handler owned
 * by a dispatcher object on another thread is called on that object's dispatcher instead of the
 * thread that changed the collection. Handlers on the current thread, or whose target owns no
 * dispatcher, get the original event arguments synchronously. Cross-thread handlers get a queued
 * Reset at DataBind priority.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows.Threading;
namespace System.Collections.ObjectModel
{
    public class ThreadSafeObservableCollection<T> : ObservableCollection<T>
    {
        /// <summary>
        /// Overridden so OnCollectionChanged can read the handler list directly and call each
        /// delegate itself.
        /// </summary>
        public override event NotifyCollectionChangedEventHandler CollectionChanged;
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            var eh = CollectionChanged;
            if (eh != null)
            {
                Dispatcher dispatcher = null;
                var delegates = eh.GetInvocationList();
                for (int i = 0; i < delegates.Length; i++)
                {
                    NotifyCollectionChangedEventHandler ech = (NotifyCollectionChangedEventHandler)delegates[i];
                    if (ech.Target is DispatcherObject && ((DispatcherObject)(ech.Target)).Dispatcher != null)
                    {
                        dispatcher = ((DispatcherObject)(ech.Target)).Dispatcher;
                        if (!dispatcher.CheckAccess())
                        {
                            // The queued call sends Reset rather than e, so the listener re-reads
                            // the whole collection when the call finally runs instead of applying
                            // an item change whose indexes may have shifted by then.
                            dispatcher.BeginInvoke(new Action(() =>
                            {
                                ech(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                            }), System.Windows.Threading.DispatcherPriority.DataBind);
                            continue;
                        }
                    }
                    ech(this, e);
                }
            }
        }

    }
}
