/// <summary>
/// Short story 5: plays as short story 1 does, from its own talk table (setProfileCsvData reads
/// iProfileNum).
/// </summary>
public class Profile5 : Profile1
{
}
