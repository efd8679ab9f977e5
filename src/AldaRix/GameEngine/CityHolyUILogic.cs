/*
 * Defines a normal full-screen window. Open closes any open instance, then loads the prefab at
 * UI_CITYHOLY_PATH and shows the form. A failed component init closes the window again, and load
 * completion does nothing.
 */
using AldaRix.Common;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using AldaRix.GameEngine.Logic;
using UnityEngine;

namespace AldaRix.GameEngine
{
	public class CityHolyUILogic : SelroRel
	{
		public CityHolyUILogic() : base()
		{ }

		public override E_UIWindows_Type UIWinowsType()
		{
			return E_UIWindows_Type.E_UIWindows_CityHolyUI;
		}

		public override E_UIWindow_Level UIWindowLevel()
		{
			return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
		}


		public override void Open()
		{
			if (isOpen())
			{
				Close();
			}
			base.Open();
			LoadUIByPath(UIConst.UI_CITYHOLY_PATH);
			this.OpenForm();

		}

		public override void Close()
		{
			base.Close();
		}

		protected override void InitializeComponent(bool bSuccess)
		{
			if (false == bSuccess)
			{
				Close();
				return;
			}
		}

		protected override void OnUILoadFinish(bool bSuccess)
		{
		}


	}
}
