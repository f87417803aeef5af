using Xunit;

namespace MobilePayment.Tests
{
    public class BuildTests
    {
        [Fact]
        public void BindingAssemblyKeepsItsName()
        {
            Assert.Equal("EasyPermissions.Xamarin.Android", typeof(Pub.Zentemex.Easypermissions.AfterPermissionGrantedAttribute).Assembly.GetName().Name);
        }
    }
}
