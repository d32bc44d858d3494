/// <summary>
/// Options for vnydakvq whose two write-only settings start as new instances in the constructor.
/// </summary>
internal sealed class vnydakvr : vnydakvu {
private vnydakux firstSettings;
public vnydakux vsiupsjj { set {
firstSettings = value;
} }
private vnydakuz secondSettings;
public vnydakuz vsiupsjk { set {
secondSettings = value;
} }
public vnydakvr() {
vsiupsjj = new vnydakux();
vsiupsjk = new vnydakuz();
}
}
