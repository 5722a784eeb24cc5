using System;
using System.IO;
using Xunit;

[Collection("game")]
public class HostTests
{
	[Fact]
	public void CommandMissingItsValueIsAnsweredAsUnknown()
	{
		TextReader input = Console.In;
		TextWriter output = Console.Out;
		StringWriter printed = new StringWriter();
		form.FormManager.GetInstance().RemoveAllForms();
		try {
			Console.SetIn(new StringReader("frames 60\nkey\npress 10 10\nframes 99999999999\nquit\n"));
			Console.SetOut(printed);
			Program.Main(new string[] { "--save", GameHost.NewFolder() });
		} finally {
			Console.SetIn(input);
			Console.SetOut(output);
		}
		Assert.Equal("? key\n? press 10 10\n? frames 99999999999\n", printed.ToString().Replace("\r", ""));
	}
}
