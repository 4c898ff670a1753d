using Dorrovia.Core;
using System.Windows;

namespace Dorrovia
{
    public partial class App : System.Windows.Application
    {

    }
}
