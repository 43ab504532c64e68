using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VelleNix;
using LORRIRIA.Alarming;
using LORRIRIA.Helper_Classes;

namespace LORRIRIA
{
    /// <summary>A triggered alarm rule on the alarm board: the rule, when it triggered, and each condition with its results.</summary>
    public class AlarmTriggeredViewModel : ViewModelViewServiceBase
    {
        private readonly AlarmRule _rule;
        private readonly DateTime _triggerTime;
        private readonly ReadOnlyCollection<AlarmConditionViewModel> _conditions;

        /// <summary>A rule triggered now: a condition is met when it has results.</summary>
        public AlarmTriggeredViewModel(AlarmRule rule, IEnumerable<AlarmConditionParametersPair> conditionResults, ViewService service)
            : this(rule, rule.LastTrigger, conditionResults.Select(a => new AlarmConditionViewModel(a.Condition, a.DeviceResults.Count > 0, a.DeviceResults)), service)
        {
        }

        /// <summary>A rule triggered earlier (from the alarm log).</summary>
        public AlarmTriggeredViewModel(AlarmRule rule, DateTime triggerTime, IEnumerable<AlarmConditionViewModel> conditions, ViewService service)
            : base(service)
        {
            _rule = rule;
            // The time is captured here. A later change of the rule's LastTrigger does not move
            // it.
            _triggerTime = triggerTime;
            // Materialised once, so each condition view model is built a single time and the list
            // stays fixed.
            _conditions = new ReadOnlyCollection<AlarmConditionViewModel>(conditions.ToList());
        }

        public AlarmRule Rule
        {
            get { return _rule; }
        }

        public DateTime TriggerTime
        {
            get { return _triggerTime; }
        }

        public ReadOnlyCollection<AlarmConditionViewModel> Conditions
        {
            get { return _conditions; }
        }
    }

    /// <summary>An alarm a wireless board logger raised itself: every condition given is active; it has no readings to acknowledge.</summary>
    public class AlarmTriggerdBoardWViewModel : AlarmTriggeredViewModel
    {
        private readonly MiWiDevice _device;

        /// <summary>
        /// Every condition given is shown as met, even with empty device results. The board raised
        /// the alarm itself, so results are not what decides.
        /// </summary>
        public AlarmTriggerdBoardWViewModel(AlarmRule rule, IEnumerable<AlarmConditionParametersPair> activeConditions, MiWiDevice device, ViewService service)
            : base(rule, rule.LastTrigger, activeConditions.Select(a => new AlarmConditionViewModel(a.Condition, true, a.DeviceResults)), service)
        {
            // The device is kept so the view can tell which logger raised the alarm.
            _device = device;
        }

        public MiWiDevice Device
        {
            get { return _device; }
        }
    }
}
