/*
 * Defines one state object per page of the advanced-settings flow, which a view can bind to. The
 * base class defaults every page flag to false, leaves NextText empty and uses a shared Cancel
 * caption. Each subclass turns on exactly one page flag and swaps in its own button captions. A
 * single Next command is built once from the action passed to the constructor, and the prompt text
 * travels with the state.
 */
using EasyDrive.Gen2Service.Properties;
using AlsaVel.Utils.Wpf;
using System;
using System.Windows.Input;

namespace EasyDrive.Gen2Service.ViewModels
{
    public abstract class AdvancedSettingsState
    {
        private readonly ICommand _nextCommand;
        
        /// <summary>
        /// Every setter here is empty, so values written by a binding are discarded and the getter
        /// result always wins.
        /// </summary>
        public virtual bool ShowStartingPage
        {
            get { return false; }
            set { }
        }

        public virtual bool ShowConfirmPage
        {
            get { return false; }
            set { }
        }

        public virtual bool ShowWritingPage
        {
            get { return false; }
            set { }
        }

        /// <summary>
        /// States that do not override this, such as WritingValuesState and ResultsState, show an
        /// empty Next caption.
        /// </summary>
        public virtual string NextText
        {
            get { return ""; }
            set { }
        }

        public virtual string CancelText
        {
            get { return Gen2ServiceResources.AdvancedSettingsState_CancelText_CANCEL; }
            set { }
        }
        
        public virtual bool ShowResultsPage
        {
            get {return false;}
            set {}
        }

        public ICommand NextCommand { get { return _nextCommand; } }

        /// <summary>
        /// The setter is protected so that ResultsState can append lines after construction.
        /// </summary>
        public string Prompt { get; protected set; }

        protected AdvancedSettingsState(Action nextAction, string prompt = "")
        {
            Prompt = prompt;
            // A null action still produces a non-null command: it gets a no-op body,
            // DisableExecution is called on it, and the constructor returns early.
            if (nextAction == null)
            {
                var next = new DelegateCommand(()=>{});
                next.DisableExecution();
                _nextCommand = next;
                return;
            }
            // The command is fixed at construction; changing the next step means creating a new
            // state object.
            _nextCommand = new DelegateCommand(nextAction);
        }
    }

    public sealed class StartingState : AdvancedSettingsState
    {
        public override bool ShowStartingPage
        {
            get { return true; }
        }

        public override string NextText
        {
            get { return Gen2ServiceResources.StartingState_NextText_APPLY; }
        }

        public StartingState(Action nextAction, string prompt = "")
            : base(nextAction, prompt)
        {
        }
    }

    public class ConfirmState : AdvancedSettingsState
    {

        public override bool ShowConfirmPage
        {
            get { return true; }
        }

        public override string NextText
        {
            get { return Gen2ServiceResources.ConfirmState_NextText_WRITE; }
        }

        public override string CancelText
        {
            get { return Gen2ServiceResources.ConfirmState_CancelText_ABORT; }
        }

        public ConfirmState(Action nextAction, string prompt)
            : base(nextAction, prompt)
        {
        }
    }

    public class WritingValuesState : AdvancedSettingsState
    {

        public override bool ShowWritingPage
        {
            get { return true; }
        }

        /// <summary>
        /// The prompt always comes from a fixed resource string, so callers cannot supply one.
        /// </summary>
        public WritingValuesState(Action nextAction)
            : base(nextAction, Gen2ServiceResources.WritingValuesState_WritingValuesState_Writing_settings____)
        {
        }
    }

    public class ResultsState : AdvancedSettingsState
    {
        public override string CancelText
        {
            get { return Gen2ServiceResources.ResultsState_CancelText_CLOSE; }
        }

        public override bool ShowResultsPage
        {
            get { return true; }
        }

        /// <summary>
        /// Starts with an empty prompt, so the first UpdateMessage call provides the first line.
        /// </summary>
        public ResultsState(Action nextAction)
            : base(nextAction, "")
        {
        }

        public void UpdateMessage(string message)
        {
            // Each call adds one line ending in a newline. For example, UpdateMessage("A")
            // followed by UpdateMessage("B") leaves Prompt as "A", newline, "B", newline.
            Prompt = Prompt + message + Environment.NewLine;
        }
    }
}
