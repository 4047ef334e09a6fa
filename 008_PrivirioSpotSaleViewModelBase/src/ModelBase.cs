/*
 * View-model base with a notifying Index that applies the first loaded skin theme on construction.
 */
using COM.Interface;
using COM.Model;
using TORREBEX.WPF.Core;
using System;

namespace Privirio.SpotSale.ViewModelBase
{
    public class ModelBase:TORREBEX.WPF.Core.ViewModelBase
    {
        private int index;

        public int Index
        {
            get { return index; }
            set { index = value;OnPropertyChanged("Index"); }
        }

        /// <summary>
        /// Skins must be loaded before Skins[0] can be read.
        /// </summary>
        public ModelBase()
        {
            SkinManager.LoadSkins();
            SkinManager.ChangeSkinTheme(SkinManager.Skins[0]);
        }
    }

   
}
