using com.aldalin.neofiscal.Commons.Validation.Assertions;
using com.aldalin.neofiscal.Commons.Validation.Exceptions;
using com.aldalin.neofiscaldriver.ApplicationCommons.Application.States;
using Xunit;

namespace NeoFiscalDriver.Tests
{
    public class RulesTests
    {
        [Fact]
        public void FailedAssertionFormatsValueAndBoundsAndCarriesContext()
        {
            var context = new object();
            AssertionHelper.AssertThat(2).IsBetween(0, 3).Return("{0} вне {1}..{2}", context);

            var exception = Assert.Throws<CoreValidationException>(() =>
                AssertionHelper.AssertThat(7).IsBetween(0, 3).Return("{0} вне {1}..{2}", context));
            Assert.Equal("7 вне 0..3", exception.Message);
            Assert.Same(context, exception.Context);
        }

        [Fact]
        public void EveryStateAnswersStartedErrorOccuredOrStopped()
        {
            Assert.True(((ApplicationState) null).Stopped());
            Assert.False(((ApplicationState) null).Started());
            // A failed start stays Starting, and the error monitor must still be able to stop it.
            Assert.True(ApplicationState.Starting.Started());
            Assert.True(ApplicationState.Started.Started());
            Assert.True(ApplicationState.Stopping.Stopped());
            Assert.True(ApplicationState.Stopped.Stopped());
            // After an error the tray offers Start, and the error icon is chosen before the stopped one.
            Assert.True(ApplicationState.ErrorOccured.ErrorOccured());
            Assert.True(ApplicationState.ErrorOccured.Stopped());
            Assert.False(ApplicationState.ErrorOccured.Started());
            Assert.False(ApplicationState.Started.Stopped());
        }
    }
}
