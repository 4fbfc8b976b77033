using System.Windows.Forms;

namespace CGSoft.RecupErreur
{
    public static class ClassErreur
    {
        /// <summary>Shows the error in a dialog titled titre.</summary>
        public static void Erreur(string message, string titre)
        {
            MessageBox.Show(message, titre, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
