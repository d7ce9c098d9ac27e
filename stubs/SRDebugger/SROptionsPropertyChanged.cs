// Stand-in for SRDebugger's SROptionsPropertyChanged delegate (global namespace), the PropertyChanged event type of the game's SROptions.
public delegate void SROptionsPropertyChanged(object sender, string propertyName);
