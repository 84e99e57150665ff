/// <summary>
/// Short story 3: plays as short story 1 does, from its own talk table (setProfileCsvData reads
/// iProfileNum).
/// </summary>
public class Profile3 : Profile1
{
}
