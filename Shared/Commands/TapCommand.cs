using System;
using System.Windows.Input;

namespace Shared.Commands
{
    /// <summary>
    /// Command for taps. Once it has run, it refuses every further tap until its delay (in
    /// milliseconds) has passed, so a double tap opens a page only once.
    /// </summary>
    public class TapCommand : ICommand
    {
        private readonly Action<object> execute;
        private readonly Func<object, bool> canExecute;
        private readonly int delay;
        private DateTime lastExecuted = DateTime.MinValue;

        public TapCommand(Action execute) : this(execute, 0) { }
        public TapCommand(Action execute, int delay) : this(o => execute(), null, delay) { }
        public TapCommand(Action execute, Func<bool> canExecute) : this(execute, canExecute, 0) { }
        public TapCommand(Action execute, Func<bool> canExecute, int delay) : this(o => execute(), o => canExecute(), delay) { }
        public TapCommand(Action<object> execute) : this(execute, null, 0) { }
        public TapCommand(Action<object> execute, int delay) : this(execute, null, delay) { }
        public TapCommand(Action<object> execute, Func<object, bool> canExecute) : this(execute, canExecute, 0) { }

        public TapCommand(Action<object> execute, Func<object, bool> canExecute, int delay)
        {
            this.execute = execute;
            this.canExecute = canExecute;
            this.delay = delay;
        }

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// True while the last run is less than the delay ago.
        /// </summary>
        public bool HappenedRecently
        {
            get { return (DateTime.UtcNow - lastExecuted).TotalMilliseconds < delay; }
        }

        public bool CanExecute(object parameter)
        {
            if (HappenedRecently)
                return false;
            return canExecute == null || canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            // A second tap inside the delay is dropped even when the caller skips CanExecute.
            if (HappenedRecently)
                return;
            lastExecuted = DateTime.UtcNow;
            execute(parameter);
        }
    }
}
