/*
 * Models each screen of the 4-20 calibration popup as a state object whose properties give the
 * visibility of each section, the prompt, titles, button texts, tooltip and whether Next is
 * allowed. The abstract base returns hidden, collapsed, empty or null values and ignores writes,
 * so each subclass overrides only what its step shows. ClosePosition, OpenPosition and Confirm
 * carry a command supplied by the caller and show fixed prompts. The Gen1 close and open steps
 * pick their prompt from a voltage or current choice and block Next while AnalogInputCurrent is
 * outside the step's bounds. Failed and AcceptedWithWarning carry a message and a command that
 * does nothing.
 */
namespace EasyDrive.Gen2Service.ViewModels
{
    using Properties;

    using System.Windows;
    using System.Windows.Input;

    using AlsaVel.Utils.Wpf;

    /// <summary>
    /// Every virtual property here returns a collapsed, hidden, empty or null default, and its
    /// setter discards the value. Writing to a property has no effect unless a subclass has
    /// replaced it with an auto-property, and overrides that declare only a getter keep this
    /// discarding setter.
    /// </summary>
    public abstract class _420CalibrationState
    {
        /// <summary>
        /// Command has a private setter, so the constructors are the only place it is assigned.
        /// </summary>
        protected _420CalibrationState(ICommand command)
        {
            Command = command;
        }

        /// <summary>
        /// Steps with nothing to execute get a DelegateCommand with an empty action, so their
        /// Command is never null and running it does nothing.
        /// </summary>
        protected _420CalibrationState()
            : this(new DelegateCommand(() => { }))
        {
        }

        /// <summary>
        /// Defaults to Hidden rather than Collapsed, so the popup keeps its layout space while not
        /// shown; every step subclass except Inactive overrides it to Visible, AcceptedWithWarning
        /// through Failed.
        /// </summary>
        public virtual Visibility PopupCalibrationVisibility
        {
            get
            {
                return Visibility.Hidden;
            }
            set
            {
            }
        }

        /// <summary>
        /// Collapsed by default, and only ClosePosition overrides it; OpenCalibrationVisibility
        /// works the same way for OpenPosition alone.
        /// </summary>
        public virtual Visibility CloseCalibrationVisibility
        {
            get
            {
                return Visibility.Collapsed;
            }
            set
            {
            }
        }

        public virtual Visibility OpenCalibrationVisibility
        {
            get
            {
                return Visibility.Collapsed;
            }
            set
            {
            }
        }

        /// <summary>
        /// Defines user-editable state (mA mode)
        /// </summary>
        public virtual Visibility ConfirmCalibrationVisibility
        {
            get
            {
                return Visibility.Collapsed;
            }
            set
            {
            }
        }

        /// <summary>
        /// Defines non-editable state (SetCalibrate mode)
        /// </summary>
        public virtual Visibility NotConfirmCalibrationVisibility
        {
            get
            {
                return Visibility.Collapsed;
            }
            set
            {
            }
        }

        /// <summary>
        /// Visible only in Failed and, by inheritance, in AcceptedWithWarning.
        /// </summary>
        public virtual Visibility FailedVisibility
        {
            get
            {
                return Visibility.Collapsed;
            }
            set
            {
            }
        }

        public virtual Visibility PromptVisibility
        {
            get
            {
                return Visibility.Collapsed;
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Visible by default even in states whose NextButtonText stays empty, such as Inactive and
        /// Failed; AcceptedWithWarning is the one state that hides it.
        /// </summary>
        public virtual Visibility NextButtonVisibility
        {
            get
            {
                return Visibility.Visible;
            }
            set
            {
            }
        }

        /// <summary>
        /// Follows NotConfirmCalibrationVisibility through a virtual call, so it becomes Visible in
        /// ClosePosition and OpenPosition and stays Collapsed in Confirm; the Gen1 steps override
        /// it to Collapsed.
        /// </summary>
        public virtual Visibility EditableUnitsVisibility
        {
            get
            {
                return this.NotConfirmCalibrationVisibility;
            }
            set
            {
            }
        }

        /// <summary>
        /// Subclasses that choose their prompt in the constructor override this with an
        /// auto-property so the protected setter keeps the value; in other states the prompt comes
        /// from a getter-only override or stays empty.
        /// </summary>
        public virtual string Prompt
        {
            get
            {
                return string.Empty;
            }
            protected set
            {
            }
        }

        public virtual string CalibrationStepTitle
        {
            get
            {
                return string.Empty;
            }
            protected set
            {
            }
        }
        
        public virtual string CancelButtonText
        {
            get
            {
                return string.Empty;
            }
            protected set
            {
            }
        }
        
        public virtual string NextButtonText
        {
            get
            {
                return string.Empty;
            }
            protected set
            {
            }
        }

        public virtual string CalibrationFailedMessage
        {
            get
            {
                return string.Empty;
            }
            protected set
            {
            }
        }

        public virtual string CalibrationFailedSummaryMessage
        {
            get
            {
                return string.Empty;
            }
            protected set
            {
            }
        }

        /// <summary>
        /// Null rather than an empty string is the default, and Failed returns null explicitly, so
        /// a step without a tooltip yields null.
        /// </summary>
        public virtual string ToolTip
        {
            get
            {
                return null;
            }
            protected set
            {
            }
        }

        public virtual string CannotProceedMessage
        {
            get
            {
                return string.Empty;
            }
            protected set
            {
            }
        }

        /// <summary>
        /// Derived at each read from AnalogInputOutOfRange, so with the base value it is always
        /// true; only states that override the range check can disable Next.
        /// </summary>
        public virtual bool NextButtonEnabled
        {
            get
            {
                return !this.AnalogInputOutOfRange;
            }
        }

        /// <summary>
        /// A getter-only auto-property fixed at false; the Gen1 steps replace it with a check
        /// against AnalogInputCurrent.
        /// </summary>
        public virtual bool AnalogInputOutOfRange { get; } = false;

        /// <summary>
        /// Not virtual and written from outside. The Gen1 range checks read it at each access, so a
        /// new reading changes NextButtonEnabled without building a new state. It starts at 0,
        /// which both Gen1 checks treat as out of range.
        /// </summary>
        public decimal AnalogInputCurrent { get; set; } = 0;

        public virtual ICommand Command { get; private set; }
    }

    /// <summary>
    /// Overrides nothing: the popup is Hidden, every section is collapsed, the texts are empty and
    /// the command does nothing.
    /// </summary>
    public class _420CalibrationState_Inactive : _420CalibrationState
    {
        public _420CalibrationState_Inactive()
        {
        }
    }

    /// <summary>
    /// Shows the popup, the close and non-confirm sections and the prompt; through the inherited
    /// rule, EditableUnitsVisibility is Visible as well. Next stays enabled because the range check
    /// is not overridden.
    /// </summary>
    public sealed class _420CalibrationState_ClosePosition : _420CalibrationState
    {
        public _420CalibrationState_ClosePosition(ICommand command)
            : base(command)
        {
        }

        public override Visibility PopupCalibrationVisibility
        {
            get
            {
                return Visibility.Visible;
            }
        }

        public override Visibility CloseCalibrationVisibility
        {
            get
            {
                return Visibility.Visible;
            }
        }

        public override Visibility NotConfirmCalibrationVisibility
        {
            get
            {
                return Visibility.Visible;
            }
        }

        public override Visibility PromptVisibility
        {
            get
            {
                return Visibility.Visible;
            }
        }

        public override string Prompt
        {
            get
            {
                return Gen2ServiceResources._420CalibrationState_ClosePosition_Prompt_Enter_the_CLOSED_mA_value_;
            }
        }

        public override string CalibrationStepTitle
        {
            get
            {
                return Gen2ServiceResources._420CalibrationState_ClosePosition_CalibrationStepTitle_Step_1__4_20mA_CLOSE_Value;
            }
        }

        public override string CancelButtonText
        {
            get
            {
                return Gen2ServiceResources._420CalibrationState_Gen1OpenPosition_CancelButtonText_Cancel;
            }
        }

        public override string NextButtonText
        {
            get
            {
                return Gen2ServiceResources._420CalibrationState_Gen1OpenPosition_NextButtonText_Next;
            }
        }

        public override string ToolTip
        {
            get
            {
                return ToolTips.CloseValueCalView;
            }
        }
    }

    /// <summary>
    /// Same layout as ClosePosition except that the open section replaces the close section, with
    /// the same always-enabled Next.
    /// </summary>
    public sealed class _420CalibrationState_OpenPosition : _420CalibrationState
    {
        public _420CalibrationState_OpenPosition(ICommand command)
            : base(command)
        {
        }

        public override Visibility PopupCalibrationVisibility
        {
            get
            {
                return Visibility.Visible;
            }
        }

        public override Visibility OpenCalibrationVisibility
        {
            get
            {
                return Visibility.Visible;
            }
        }

        public override Visibility NotConfirmCalibrationVisibility
        {
            get
            {
                return Visibility.Visible;
            }
        }

        public override Visibility PromptVisibility
        {
            get
            {
                return Visibility.Visible;
            }
        }

        public override string Prompt
        {
            get
            {
                return Gen2ServiceResources._420CalibrationState_OpenPosition_Prompt_Enter_the_OPENED_mA_value_;
            }
        }

        public override string CalibrationStepTitle
        {
            get
            {
                return Gen2ServiceResources._420CalibrationState_OpenPosition_CalibrationStepTitle_Step_2__4_20mA_OPEN_Value;
            }
        }

        public override string CancelButtonText
        {
            get
            {
                return Gen2ServiceResources._420CalibrationState_Gen1OpenPosition_CancelButtonText_Cancel;
            }
        }

        public override string NextButtonText
        {
            get
            {
                return Gen2ServiceResources._420CalibrationState_Gen1OpenPosition_NextButtonText_Next;
            }
        }

        public override string ToolTip
        {
            get
            {
                return ToolTips.OpenValueCalView;
            }
        }
    }

    /// <summary>
    /// Shows the confirm section instead of the non-confirm one, which also leaves
    /// EditableUnitsVisibility collapsed; its Next button uses its own text.
    /// </summary>
    public class _420CalibrationState_Confirm : _420CalibrationState
    {
        public _420CalibrationState_Confirm(ICommand command)
            : base(command)
        {
        }

        public override Visibility PopupCalibrationVisibility
        {
            get
            {
                return Visibility.Visible;
            }
        }

        public override Visibility ConfirmCalibrationVisibility
        {
            get
            {
                return Visibility.Visible;
            }
        }

        public override Visibility PromptVisibility
        {
            get
            {
                return Visibility.Visible;
            }
        }

        public override string Prompt
        {
            get
            {
                return Gen2ServiceResources._420CalibrationState_Confirm_Prompt_Accept_these_calibration_values_;
            }
        }

        public override string CalibrationStepTitle
        {
            get
            {
                return Gen2ServiceResources._420CalibrationState_Confirm_CalibrationStepTitle_Step_3__Confirm_New_Values;
            }
        }

        public override string CancelButtonText
        {
            get
            {
                return Gen2ServiceResources._420CalibrationState_Gen1OpenPosition_CancelButtonText_Cancel;
            }
        }

        public override string NextButtonText
        {
            get
            {
                return Gen2ServiceResources._420CalibrationState_Confirm_NextButtonText_Confirm;
            }
        }

        public override string ToolTip
        {
            get
            {
                return ToolTips.ConfirmationCalView;
            }
        }
    }

    /// <summary>
    /// Uses the parameterless base constructor, so its command has an empty action; it shows the
    /// failed section and keeps the base Next visibility while NextButtonText stays empty.
    /// </summary>
    public class _420CalibrationState_Failed : _420CalibrationState
    {
        /// <summary>
        /// The assignment dispatches to the auto-property override below, whose empty initializer
        /// has already run, so the passed message is what the state keeps; a null argument is
        /// stored as null.
        /// </summary>
        public _420CalibrationState_Failed(string failedMessage)
        {
            this.CalibrationFailedMessage = failedMessage;
        }

        public override Visibility PopupCalibrationVisibility
        {
            get
            {
                return Visibility.Visible;
            }
        }

        public override Visibility FailedVisibility
        {
            get
            {
                return Visibility.Visible;
            }
        }

        public override string CalibrationStepTitle
        {
            get
            {
                return Gen2ServiceResources._420CalibrationState_Failed_CalibrationStepTitle_Calibration_Failed;
            }
        }

        public override string CancelButtonText
        {
            get
            {
                return Gen2ServiceResources._420CalibrationState_Failed_CancelButtonText_CLOSE;
            }
        }

        /// <summary>
        /// The auto-property override gives this state storage behind the otherwise discarding
        /// protected setter.
        /// </summary>
        public override string CalibrationFailedMessage { get; protected set;} = string.Empty;

        public override string CalibrationFailedSummaryMessage
        {
            get
            {
                return Gen2ServiceResources._420CalibrationState_Failed_CalibrationFailedSummaryMessage_Please_Retry_Calibration;
            }
        }

        public override string ToolTip
        {
            get
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Reuses the failed layout and message but hides Next, uses its own title and returns an empty
    /// summary line.
    /// </summary>
    public sealed class _420CalibrationState_AcceptedWithWarning : _420CalibrationState_Failed
    {
        public _420CalibrationState_AcceptedWithWarning(string failedMessage)
            : base(failedMessage)
        {
        }

        /// <summary>
        /// Hidden keeps the button's space in the layout, where Collapsed would remove it.
        /// </summary>
        public override Visibility NextButtonVisibility
        {
            get
            {
                return Visibility.Hidden;
            }
        }
        
        public override string CalibrationStepTitle
        {
            get
            {
                return Gen2ServiceResources._420CalibrationState_AcceptedWithWarning_CalibrationStepTitle_Calibration_Accepted_With_Warning;
            }
        }

        public override string CalibrationFailedSummaryMessage
        {
            get
            {
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// Gen1 close step: it compares AnalogInputCurrent against 3 and 5 and disables Next outside
    /// them. It takes a DelegateCommand rather than any ICommand.
    /// </summary>
    public sealed class _420CalibrationState_Gen1ClosePosition : _420CalibrationState
    {
        public _420CalibrationState_Gen1ClosePosition(DelegateCommand command, bool usesVoltage)
            : base(command)
        {
            // usesVoltage only selects which resource strings fill Prompt and
            // CannotProceedMessage; the range check does not read it.
            if (usesVoltage)
            {
                this.Prompt = Gen2ServiceResources._420CalibrationState_Gen1ClosePosition_Prompt_Set_the_4_20_input_to_the_CLOSE_value__When_the_value_displayed_matches_the_CLOSE_value__press_NEXT_V_;
                this.CannotProceedMessage = Gen2ServiceResources._420CalibrationState_Gen1ClosePosition_CannotProceedMessage_CLOSE_value_must_be_between_075V_and_125V_;
            }
            else
            {
                this.Prompt = Gen2ServiceResources._420CalibrationState_Gen1ClosePosition_Prompt_Set_the_4_20_input_to_the_CLOSE_value__When_the_value_displayed_matches_the_CLOSE_value__press_NEXT_;
                this.CannotProceedMessage = Gen2ServiceResources._420CalibrationState_Gen1ClosePosition_CannotProceedMessage_CLOSE_value_must_be_between_3mA_and_5mA_;
            }
        }

        public override Visibility PopupCalibrationVisibility
        {
            get
            {
                return Visibility.Visible;
            }
        }

        public override Visibility NotConfirmCalibrationVisibility
        {
            get
            {
                return Visibility.Visible;
            }
        }

        public override Visibility PromptVisibility
        {
            get
            {
                return Visibility.Visible;
            }
        }

        /// <summary>
        /// Collapsed even though the non-confirm section is visible, which breaks the base rule
        /// that ties the two together.
        /// </summary>
        public override Visibility EditableUnitsVisibility
        {
            get
            {
                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Storage so the constructor's assignments through the protected setter are kept; the
        /// empty initializer runs before the constructor body replaces it.
        /// </summary>
        public override string Prompt { get; protected set;} = string.Empty;

        public override string CalibrationStepTitle
        {
            get
            {
                return Gen2ServiceResources._420CalibrationState_Gen1ClosePosition_CalibrationStepTitle_Step_1__4_20_CLOSE_Value;
            }
        }

        public override string CancelButtonText
        {
            get
            {
                return Gen2ServiceResources._420CalibrationState_Gen1OpenPosition_CancelButtonText_Cancel;
            }
        }

        public override string NextButtonText
        {
            get
            {
                return Gen2ServiceResources._420CalibrationState_Gen1OpenPosition_NextButtonText_Next;
            }
        }

        public override string ToolTip
        {
            get
            {
                return ToolTips.CloseValueCalView;
            }
        }

        /// <summary>
        /// Same pattern as Prompt: it stores the message chosen in the constructor.
        /// </summary>
        public override string CannotProceedMessage { get; protected set;} = string.Empty;

        /// <summary>
        /// Both bounds are inclusive for acceptance: 3 and 5 pass, while 2.99 or 5.01 makes this
        /// true and disables Next. A reading of 4.2 gives false, so NextButtonEnabled is true.
        /// </summary>
        public override bool AnalogInputOutOfRange
        {
            get
            {
                return
                    this.AnalogInputCurrent < 3 ||
                    this.AnalogInputCurrent > 5;
            }
        }
    }

    /// <summary>
    /// Gen1 open step, built the same way as the Gen1 close step but with a single lower bound of
    /// 18.
    /// </summary>
    public sealed class _420CalibrationState_Gen1OpenPosition : _420CalibrationState
    {
        /// <summary>
        /// As in the close step, usesVoltage only picks the resource strings.
        /// </summary>
        public _420CalibrationState_Gen1OpenPosition(DelegateCommand command, bool usesVoltage)
            : base(command)
        {
            if (usesVoltage)
            {
                this.Prompt = Gen2ServiceResources._420CalibrationState_Gen1OpenPosition_Prompt_Set_the_4_20_input_to_the_OPEN_value__When_the_value_displayed_matches_the_OPEN_value__press_NEXT_V_;
                this.CannotProceedMessage = Gen2ServiceResources._420CalibrationState_Gen1OpenPosition_CannotProceedMessage_OPEN_value_must_be_greater_than_45V_;
            }
            else
            {
                this.Prompt = Gen2ServiceResources._420CalibrationState_Gen1OpenPosition_Prompt_Set_the_4_20_input_to_the_OPEN_value__When_the_value_displayed_matches_the_OPEN_value__press_NEXT_;
                this.CannotProceedMessage = Gen2ServiceResources._420CalibrationState_Gen1OpenPosition_CannotProceedMessage_OPEN_value_must_be_greater_than_18mA_;
            }
        }

        public override Visibility PopupCalibrationVisibility
        {
            get
            {
                return Visibility.Visible;
            }
        }

        public override Visibility NotConfirmCalibrationVisibility
        {
            get
            {
                return Visibility.Visible;
            }
        }

        public override Visibility PromptVisibility
        {
            get
            {
                return Visibility.Visible;
            }
        }

        public override Visibility EditableUnitsVisibility
        {
            get
            {
                return Visibility.Collapsed;
            }
        }

        public override string Prompt { get; protected set; } = string.Empty;

        public override string CalibrationStepTitle
        {
            get
            {
                return Gen2ServiceResources._420CalibrationState_Gen1OpenPosition_CalibrationStepTitle_Step_2__4_20_OPEN_Value;
            }
        }

        public override string CancelButtonText
        {
            get
            {
                return Gen2ServiceResources._420CalibrationState_Gen1OpenPosition_CancelButtonText_Cancel;
            }
        }

        public override string NextButtonText
        {
            get
            {
                return Gen2ServiceResources._420CalibrationState_Gen1OpenPosition_NextButtonText_Next;
            }
        }

        public override string ToolTip
        {
            get
            {
                return ToolTips.OpenValueCalView;
            }
        }

        public override string CannotProceedMessage { get; protected set; } = string.Empty;

        /// <summary>
        /// There is only a lower bound: 18 and anything above it enable Next, while 17.9, or the
        /// initial 0, disables it.
        /// </summary>
        public override bool AnalogInputOutOfRange
        {
            get
            {
                return 
                    this.AnalogInputCurrent < 18;
            }
        }
    }
}
