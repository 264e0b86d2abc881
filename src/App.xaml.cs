using System.Windows;

namespace YFM
{
    public partial class App : Application
    {
    }
}
