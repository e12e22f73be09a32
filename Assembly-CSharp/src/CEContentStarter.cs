/// <summary>
/// A LocationChanger that calls its inherited Initialize when it wakes.
/// </summary>
public class CEContentStarter : LocationChanger {

	private void Awake() {
		Initialize();
	}

}
