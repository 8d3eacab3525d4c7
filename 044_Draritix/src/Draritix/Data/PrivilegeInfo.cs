/*
 * Holds a privilege name and two independent show and edit flags as a plain mutable object with no
 * validation; a new instance starts with a null name and both flags false.
 */
namespace Draritix.Data
{
   public class PrivilegeInfo
    {
        public PrivilegeInfo()
        {
        }
    
        private string privilegeName;
        public string PrivilegeName
        {
            get
            {
                return privilegeName;
            }
            set
            {
                privilegeName = value;
            }
        }
    
        private bool allowShow;
        public bool AllowShow
        {
            get
            {
                return allowShow;
            }
            set
            {
                allowShow = value;
            }
        }
    
        private bool allowEdit;
        /// <summary>
        /// Set independently of AllowShow, so nothing here stops an instance from allowing edit
        /// while disallowing show.
        /// </summary>
        public bool AllowEdit
        {
            get
            {
                return allowEdit;
            }
            set
            {
                allowEdit = value;
            }
        }
    }
}
