/*
 * Wizard data model that adds a list of EngineeringUnitModel entries to WizardInfoModel.
 */
using VelleNix.Units;
using System.Collections.Generic;
using System.Windows;

namespace LORRIRIA.Wizards
{
    class EngineeringUnitWizardDataModel : WizardInfoModel
    {
        internal List<EngineeringUnitModel> EngineeringUnitModels { get; set; }
    }
}
