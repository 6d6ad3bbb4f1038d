/*
 * Holds the single panel whose view model is rebuilt from setups XML, reset to an empty model, or
 * switched to a named drawing setup. Switching always raises the host's change callback, even when
 * the name is not found and the current setup becomes null.
 */
using Bentley.RenderSetup.ViewModel;

namespace Bentley.RenderSetup.View
{
    internal class MainPanel
    {
        private const string NoSetups = "<RenderSetups/>";

        public static MainPanel Instance { get; } = new MainPanel();

        public MainPanelViewModel ViewModel { get; private set; } = new MainPanelViewModel(NoSetups);

        public static void ChangeVueModel(string xmlPara)
        {
            Instance.ViewModel = new MainPanelViewModel(xmlPara);
        }

        public static void ClearAllViewModel()
        {
            Instance.ViewModel = new MainPanelViewModel(NoSetups);
        }

        public void SetCurrentSetup(string setupName)
        {
            ViewModel.CurrentRenderSetup = ViewModel.GetSetupFromCurrentDgn(setupName);
            EventHelper.GetInstance().RenderSetupChanged();
        }
    }
}
