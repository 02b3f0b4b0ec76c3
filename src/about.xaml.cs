/*
 * Code-behind for a page that only loads its XAML layout.
 */
using Microsoft.Phone.Controls;

namespace contacts
{
    public partial class about : PhoneApplicationPage
    {
        public about()
        {
            InitializeComponent();
        }
    }
}
