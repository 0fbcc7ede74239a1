/*
 * Base for components that show a push button, which Att_Butt draws; derived components read
 * Activate while solving to know whether the button is held down.
 */
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Nucleon.Attribute;
using Nucleon.Helper;

namespace Nucleon.Abstracts
{
    public abstract class NucleoComp_Button : HelpParser
    {
        public string ButName = "Commit";
        private Att_Butt ATR;

        public NucleoComp_Button(string butname)
        {
            ButName = butname;
        }
        public NucleoComp_Button()
        {
            ButName = "Commit!";
        }

        public override void CreateAttributes()
        {
            m_attributes = new Att_Butt(this);
            ATR = m_attributes as Att_Butt;
        }

        public override Color Tint => Color.FromArgb(255, 198, 40);

        /// <summary>
        /// Reads the attribute's state, so it only works once CreateAttributes has set ATR.
        /// </summary>
        public bool Activate =>  ATR.Activate;

        public override void OnDoubleClick()
        {
        }
    }
}
