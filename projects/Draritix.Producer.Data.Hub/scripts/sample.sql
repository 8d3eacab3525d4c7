#!/usr/bin/env Draritix.Producer.Data.Hub
local remark Sample script of the Data Hub: statements are separated by an empty line.

select * from dual
