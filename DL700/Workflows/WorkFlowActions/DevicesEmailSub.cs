/*
 * Email substitution whose text is one value per device across all trigger results, made by the
 * selector given at construction and joined with the current culture's list separator plus a
 * space. A device that appears in several results appears again in the text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WPFLocalizeExtension.Engine;
using VelleNix;
using LORRIRIA.Workflows.WorkFlowTriggers;

namespace LORRIRIA.Workflows.WorkFlowActions
{
    public class DevicesEmailSub : EmailSub
    {
        #region Private Members   

        private Func<Device, string> _selector;

        #endregion

        #region Constructor

        public DevicesEmailSub(string name, string description, Func<Device, string> selector)
            : base(name, description)
        {
            _selector = selector;
        }

        #endregion

        #region Public Methods

        public override string GetSub(IList<TriggerExecutionResult> results)
        {
            string separator = LocalizeDictionary.Instance.Culture.TextInfo.ListSeparator + " ";
            // Devices are flattened in result order, and the selector is applied lazily during
            // string.Join.
            var devices = results.SelectMany(a => a.Devices).Select(d => _selector(d));
            
            return string.Join(separator, devices);
        }

        #endregion
    }
}
