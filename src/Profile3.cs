/// <summary>
/// Short story 3: as short story 2, with its own talk table.
/// </summary>
public class Profile3 : Profile2
{
}
