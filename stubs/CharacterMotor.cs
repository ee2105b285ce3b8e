// Stand-in for the Standard Assets CharacterMotor: the project only turns it on and off.
public class CharacterMotor : UnityEngine.MonoBehaviour { }
