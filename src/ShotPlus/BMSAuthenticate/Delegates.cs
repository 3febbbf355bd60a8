using System.CodeDom.Compiler;

namespace Galmevo.ShotPlus.BMSAuthenticate
{
  [GeneratedCode("System.Web.Services", "4.7.2046.0")]
  public delegate void CommandCompletedEventHandler(object sender, CommandCompletedEventArgs e);

  [GeneratedCode("System.Web.Services", "4.7.2046.0")]
  public delegate void CreatePassKeyCompletedEventHandler(object sender, CreatePassKeyCompletedEventArgs e);

  [GeneratedCode("System.Web.Services", "4.7.2046.0")]
  public delegate void TestConnectionCompletedEventHandler(object sender, TestConnectionCompletedEventArgs e);

  [GeneratedCode("System.Web.Services", "4.7.2046.0")]
  public delegate void TestExceptionCompletedEventHandler(object sender, TestExceptionCompletedEventArgs e);
}
