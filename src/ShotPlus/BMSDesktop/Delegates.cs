using System.CodeDom.Compiler;

namespace Galmevo.ShotPlus.BMSDesktop
{
  [GeneratedCode("System.Web.Services", "4.7.3190.0")]
  public delegate void ActivateKeyCompletedEventHandler(object sender, ActivateKeyCompletedEventArgs e);

  [GeneratedCode("System.Web.Services", "4.7.3190.0")]
  public delegate void CommandCompletedEventHandler(object sender, CommandCompletedEventArgs e);

  [GeneratedCode("System.Web.Services", "4.7.3190.0")]
  public delegate void CreateMasterKeyCompletedEventHandler(object sender, CreateMasterKeyCompletedEventArgs e);

  [GeneratedCode("System.Web.Services", "4.7.3190.0")]
  public delegate void CreateProductKeyCompletedEventHandler(object sender, CreateProductKeyCompletedEventArgs e);

  [GeneratedCode("System.Web.Services", "4.7.3190.0")]
  public delegate void DeleteMessageCompletedEventHandler(object sender, DeleteMessageCompletedEventArgs e);

  [GeneratedCode("System.Web.Services", "4.7.3190.0")]
  public delegate void DownloadFile2CompletedEventHandler(object sender, DownloadFile2CompletedEventArgs e);

  [GeneratedCode("System.Web.Services", "4.7.3190.0")]
  public delegate void GetLatestPatch2CompletedEventHandler(object sender, GetLatestPatch2CompletedEventArgs e);

  [GeneratedCode("System.Web.Services", "4.7.3190.0")]
  public delegate void GetMessageCompletedEventHandler(object sender, GetMessageCompletedEventArgs e);

  [GeneratedCode("System.Web.Services", "4.7.3190.0")]
  public delegate void GetMessageListCompletedEventHandler(object sender, GetMessageListCompletedEventArgs e);

  [GeneratedCode("System.Web.Services", "4.7.3190.0")]
  public delegate void GetMessagesCompletedEventHandler(object sender, GetMessagesCompletedEventArgs e);

  [GeneratedCode("System.Web.Services", "4.7.3190.0")]
  public delegate void GetPatchList2CompletedEventHandler(object sender, GetPatchList2CompletedEventArgs e);

  [GeneratedCode("System.Web.Services", "4.7.3190.0")]
  public delegate void GetRegionsCompletedEventHandler(object sender, GetRegionsCompletedEventArgs e);

  [GeneratedCode("System.Web.Services", "4.7.3190.0")]
  public delegate void ReleaseProductKeyCompletedEventHandler(object sender, ReleaseProductKeyCompletedEventArgs e);

  [GeneratedCode("System.Web.Services", "4.7.3190.0")]
  public delegate void SetMessageCompletedEventHandler(object sender, SetMessageCompletedEventArgs e);

  [GeneratedCode("System.Web.Services", "4.7.3190.0")]
  public delegate void TestConnectionCompletedEventHandler(object sender, TestConnectionCompletedEventArgs e);

  [GeneratedCode("System.Web.Services", "4.7.3190.0")]
  public delegate void TestExceptionCompletedEventHandler(object sender, TestExceptionCompletedEventArgs e);

  [GeneratedCode("System.Web.Services", "4.7.3190.0")]
  public delegate void UndeleteMessageCompletedEventHandler(object sender, UndeleteMessageCompletedEventArgs e);

  [GeneratedCode("System.Web.Services", "4.7.3190.0")]
  public delegate void UpdateMessageCompletedEventHandler(object sender, UpdateMessageCompletedEventArgs e);

  [GeneratedCode("System.Web.Services", "4.7.3190.0")]
  public delegate void UpdateProfileCompletedEventHandler(object sender, UpdateProfileCompletedEventArgs e);

  [GeneratedCode("System.Web.Services", "4.7.3190.0")]
  public delegate void ValidateKeys2CompletedEventHandler(object sender, ValidateKeys2CompletedEventArgs e);
}
