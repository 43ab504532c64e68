/*
 * Abstract base for named placeholders in workflow email text. Name and description are set once
 * by the constructor and are read-only outside the class, and each subclass builds its text from
 * trigger results by overriding GetSub.
 */
using System.Collections.Generic;
using LORRIRIA.Workflows.WorkFlowTriggers;

namespace LORRIRIA.Workflows.WorkFlowActions
{
    public abstract partial class EmailSub
    {
        #region Private Members

        private string _name;
        private string _description;

        #endregion

        #region Constructor

        protected EmailSub(string name, string description)
        {
            Name = name;
            Description = description;
        }

        #endregion

        #region Public Members

        public string Name
        {
            get { return _name; }
            private set { _name = value; }
        }

        public string Description
        {
            get { return _description; }
            private set { _description = value; }
        }

        #endregion

        #region Definitions        

        /// <summary>
        /// Receives every trigger result at once and returns one string for the whole list.
        /// </summary>
        public abstract string GetSub(IList<TriggerExecutionResult> results);

        #endregion
    }
}
