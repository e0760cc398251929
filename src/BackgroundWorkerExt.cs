using System;
using System.Threading.Tasks;
using System.ComponentModel;

namespace Viewer
{
    /// <summary>
    /// Provides an extension method for System.ComponentModel.BackgroundWorker.
    /// </summary>
    public static class BackgroundWorkerExt
	{
	    #region Methods

	    /// <summary>
	    /// Wraps a BackgroundWorker run in a Task so callers can await it. The worker must not be
	    /// busy, or RunWorkerAsync throws.
	    /// </summary>
	    public static Task<object> RunWorkerTaskAsync(this BackgroundWorker backgroundWorker)
	    {
		    // Initializes a task completion source object which returns 
			// a result of type System.Object.
		    var tcs = new TaskCompletionSource<object>();

		    // Handles the background worker’s RunWorkerCompleted event 
			// to determine when the background operation has completed.
		    RunWorkerCompletedEventHandler d = null;
		    d = (sender, args) =>
		    {
			    // Unsubscribes at once, so a later run on the same worker does not run this one.
			    backgroundWorker.RunWorkerCompleted -= d;
			    // Cancellation wins over an error, and an error wins over a result, so only one
			    // outcome reaches the task.
			    if (args.Cancelled)
                    tcs.TrySetCanceled();
			    else if (args.Error != null)
                    tcs.TrySetException(args.Error);
			    else
                    tcs.TrySetResult(args.Result);
		    };

		    // Subscribes an event handler method to the RunWorkerCompleted event.
		    backgroundWorker.RunWorkerCompleted += d;

		    try
		    {
			    // Starts the background operation by invoking its
                //RunWorkerAsync method.
			    backgroundWorker.RunWorkerAsync();
		    }
		    catch
		    {
			    // Unsubscribes when the start fails, so a later run does not complete this
			    // abandoned task.
			    backgroundWorker.RunWorkerCompleted -= d;
			    throw;
		    }

            // Returns the new System.Threading.Tasks.Task object whose Result property 
			// is the result of the background operation.
		    return tcs.Task;
	    }

	    #endregion
    }
}
