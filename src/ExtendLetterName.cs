/// <summary>
/// The letters of EXTEND, in order: the value is the index into Extend's letters.
/// </summary>
public enum ExtendLetterName {
	E1,
	X,
	T,
	E2,
	N,
	D
}
