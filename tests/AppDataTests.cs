using java.lang;
using main;
using Xunit;

[Collection("game")]
public class AppDataTests
{
	[Fact]
	public void StaminaRefillsWithRealTimeUpToTheMaximum()
	{
		AppData apdat = AppData.GetInstance();
		apdat.InitSystemSaveData();
		long[] l = apdat.sysSave_.lngs;
		long start = JSystem.CurrentTimeMillis() - AppData.STAMINA_RECOVER_TIME * 5 / 2;
		l[AppData.SYSSAVEL_STAMINA] = 0;
		l[AppData.SYSSAVEL_STAMINA_TIME] = start;
		apdat.RealTimeProcess();
		Assert.Equal(2, l[AppData.SYSSAVEL_STAMINA]);
		Assert.Equal(start + AppData.STAMINA_RECOVER_TIME * 2, l[AppData.SYSSAVEL_STAMINA_TIME]);

		l[AppData.SYSSAVEL_STAMINA_TIME] -= AppData.STAMINA_RECOVER_TIME * 100;
		apdat.RealTimeProcess();
		Assert.Equal(apdat.GetStaminaMax(), l[AppData.SYSSAVEL_STAMINA]);
	}
}
