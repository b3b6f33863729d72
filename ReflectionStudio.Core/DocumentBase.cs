using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace ReflectionStudio.Components.UserControls
{
    /// <summary>
    /// Base of every report document: a page with its title, its date chooser and its set-up.
    /// </summary>
    public class DocumentBase : UserControl
    {
        public string Title;
        public DatePicker dateChooser;

        /// <summary>
        /// Subclasses read their parameters here; this base reads none and sets no Title.
        /// </summary>
        public virtual void SetUp(Dictionary<string, object> dicParamater)
        {
        }
    }
}
