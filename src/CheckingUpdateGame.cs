/*
 * Update-check screen that only passes initialization and destruction on to UserControl and holds
 * a logo transform.
 */
using System.Windows;
using AldaRix.GameFramework;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using UnityEngine;

public class CheckingUpdateGame : UserControl
{
   public Transform _logo;

   protected override void InitializeComponent()
   {
       base.InitializeComponent();
   }

   public override void Destroy()
   {
       base.Destroy();
   }
}
