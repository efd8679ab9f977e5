namespace AldaRix.GameFramework.Logic
{
    /// <summary>
    /// One version check through the cloud updater; NextStep runs when it ends.
    /// </summary>
    public partial class UpdateGame
    {
        public bool IsLoginUpdate;

        public NextStepEventHandler NextStep;

        /// <summary>
        /// What the login screen shows: 0 checking, 2 downloading, 3 a forced update was refused.
        /// </summary>
        public int Step;

        /// <summary>
        /// gray checks the gray (trial) resources in place of the published ones.
        /// </summary>
        public void CheckAndUpdateVersion(bool isLoginUpdate, bool gray)
        {
            IsLoginUpdate = isLoginUpdate;
            Step = 0;
            GCloundCtrl ctrl = GCloundCtrl.Instance;
            if (ctrl == null)
            {
                Finish();
                return;
            }
            ctrl.UpdateFinishCallBack = Finish;
            ctrl.OnStart();
            if (gray)
            {
                ctrl.DoStartSourceUpdateGray();
            }
            else
            {
                ctrl.DoStartSourceUpdate();
            }
        }

        private void Finish()
        {
            if (NextStep != null)
            {
                NextStep(this, new NextStepEventArgs() { StepType = Step });
            }
        }
    }
}
