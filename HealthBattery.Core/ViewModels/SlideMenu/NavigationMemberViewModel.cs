/*
 * Slide-menu entry holding a member's name, visit count and balance. Each of these raises
 * PropertyChanged when it is assigned after construction.
 */
namespace HealthBattery.Core.ViewModels.SlideMenu
{
    public class NavigationMemberViewModel : BaseNavigationItemViewModel
    {
        private string _memberName;     
        private string _memberInfo;     
        private int _clubVisits;
        private int _bucksBalance;

        public string MemberName
        {
            get { return _memberName; }
            set
            {
                _memberName = value;
                RaisePropertyChanged(() => MemberName);
            }
        }

        public int ClubVisits
        {
            get { return _clubVisits; }
            set
            {
                _clubVisits = value;
                RaisePropertyChanged(() => ClubVisits);
            }
        }

        public int BucksBalance
        {
            get { return _bucksBalance; }
            set
            {
                _bucksBalance = value;
                RaisePropertyChanged(() => BucksBalance);
            }
        }

        public NavigationMemberViewModel(string memberName, int clubVisits, int bucksBalance)
        {
            // The constructor writes the backing fields, so building the entry raises no
            // PropertyChanged. Only later assignments through the properties notify bindings.
            _memberName = memberName;
            _bucksBalance = bucksBalance;
            _clubVisits = clubVisits;

            // Uses the same drawer-header style, separator color and borders as
            // NavigationHeaderViewModel's full constructor. GroupType is not set and keeps its
            // default.
            Style = Resources.AppRes.Styles.DrawerHeader;
            SeparatorColor = Resources.AppRes.Colors.DrawerSeparator;
            IsEnabledTopBorder = true;
            IsEnabledBottomBorder = true;
        }
    }
}
