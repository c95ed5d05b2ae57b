/*
 * Lists the three cloud states: SignedOut, NeedsInvite and Ready.
 */
using System.Windows;
using Bills.Client;

namespace Bills.App;

public enum CloudStatus { SignedOut, NeedsInvite, Ready }
