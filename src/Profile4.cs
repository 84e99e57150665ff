/// <summary>
/// Short story 4: plays as short story 1 does, from its own talk table (setProfileCsvData reads
/// iProfileNum).
/// </summary>
public class Profile4 : Profile1
{
}
