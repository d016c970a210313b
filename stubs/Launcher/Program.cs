// Stand-in for Android starting the app: starts MainActivity on the stand-in phone, whose
// screen is standard output and whose touch is standard input.
Android.Phone.Run(new QR_PROJECT.Droid.MainActivity(), System.Console.In);
