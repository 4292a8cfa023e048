/// <summary>The backing of a verification code digit: pulses while its slot is next, stays at a set opacity otherwise.</summary>
public class VerificationDigitBacking : PulseChildOpacity
{
}
