#!/bin/bash
# End-to-end tests: starts the site on a fresh database, drives it with curl as a browser would, stops what it started.
cd "$(dirname "$0")/.."
rm -f src/App_Data/EventManagementDB.sqlite
./start.sh > /dev/null || exit 1
trap 'kill $(cat .run/mono.pid .run/nginx.pid); rm -rf "$J"' EXIT
U=http://127.0.0.1:8080 J=$(mktemp -d) pass=0 fail=0
# t NAME TEXT PATTERN...: TEXT holds each PATTERN (or, with a leading !, does not)
t() {
  local n=$1 x=$2 ok=1; shift 2
  for p; do if [[ $p == !* ]]; then grep -q -- "${p#!}" <<<"$x" && ok=0; else grep -q -- "$p" <<<"$x" || ok=0; fi; done
  ((ok)) && pass=$((pass+1)) || { fail=$((fail+1)); echo "FAIL: $n"; }
}
get() { curl -sL -b $J/$1 -c $J/$1 -w '\nURL %{url_effective}' "$U$2"; }
# post JAR FORM_PAGE ACTION FIELDS...: posts the fields with the antiforgery token read from FORM_PAGE
post() {
  local tok=$(get $1 "$2" | grep -o '__RequestVerificationToken" type="hidden" value="[^"]*' | head -1 | sed 's/.*"//') jar=$1 url=$3; shift 3
  curl -sL -b $J/$jar -c $J/$jar -w '\nURL %{url_effective}' -F "__RequestVerificationToken=$tok" "${@/#/-F}" "$U$url"
}
login() { post $1 /Login/Login /Login/Login "email=$2" "password=$3"; }

t "home lists upcoming events only" "$(get v /)" "Music Festival" "!Spring Fair"
t "wrong password is refused" "$(login v alice@example.com wrong)" "Invalid email or password"
t "user login lands on their dashboard" "$(login alice alice@example.com alice123)" "Welcome, Alice Smith"
t "admin login lands on admin dashboard" "$(login admin admin@example.com admin123)" "URL $U/Admin/Dashboard"

t "title search ignores case" "$(get v "/Event/Index?searchTitle=tECH")" "Tech Conference" "!Music Festival"
t "location search narrows" "$(get v "/Event/Index?searchLocation=lisbon")" "Music Festival" "!Tech Conference"
t "date filter narrows" "$(get v "/Event/Index?dateFilter=2030-05-20")" "Tech Conference" "!Music Festival"
t "details need a login" "$(get v /Event/Details/1)" "URL $U/Login/Login"
t "details show the description" "$(get alice /Event/Details/1)" "Talks on software"
reg() { post alice /Event/Register/2 /Event/Register/2 "NumberOfSeats=$1"; }
t "registering seats" "$(reg 2)" "Successfully registered"
t "seats drop" "$(get alice /Event/Register/2)" "2 seats available"
t "a second request adds seats" "$(reg 1)" "updated successfully"
t "the form shows the seats booked" "$(get alice /Event/Register/2)" "Seats booked: 3"
t "at most 5 seats a request" "$(reg 6)" "maximum of 5 seats"
t "at least 1 seat a request" "$(reg 0)" "from 1 to"
t "never more than are available" "$(reg 2)" "Not enough available seats"
t "refused requests change nothing" "$(get alice /Event/Register/2)" " 1 seats available"

t "only an admin deletes users" "$(post alice /Event/Register/1 /Admin/DeleteUser/3)" "not authorized"
t "admin dashboard counts" "$(get admin /Admin/Dashboard)" "Users: 2" "<td>Tech Conference</td><td>1</td>"
printf '\x89PNG\r\n\x1a\n\x00\xff' > $J/e2e.png
ev() { post admin /Admin/$1 /Admin/$1 "Title=$2" "Description=Paintings" "Date=$3" "Location=Rome" "AvailableSeats=20" "ImageUrl=@$J/e2e.png" "${@:4}"; }
t "creating an event" "$(ev CreateEvent "Art Show" 2031-03-04T10:00)" "<td>Art Show</td>"
curl -s "$U$(get admin /Admin/EventDetails/4 | grep -o '/Content/Image/[^"]*')" | cmp -s - $J/e2e.png; t "the image is served back" "$?" 0
t "only images are uploaded" "$(post admin /Admin/CreateEvent /Admin/CreateEvent Title=S Date=2031-03-04T10:00 AvailableSeats=1 "ImageUrl=@$J/e2e.png;filename=x.aspx")" "Only image files"
t "an empty date is refused" "$(ev CreateEvent "No Date" "")" "The Date field is required"
t "nothing is created then" "$(get admin /Admin/ManageEvents)" "Art Show" "!No Date"
t "editing changes the title" "$(ev EditEvent/4 "Art Fair" 2031-03-04T10:00 EventId=4)" "<td>Art Fair</td>" "!Art Show"
t "event details show the description" "$(get admin /Admin/EventDetails/4)" "Paintings"
t "registrations list user and event" "$(get admin /Admin/ViewRegisteredEvents)" "Bob Jones</td><td>Music Festival"
t "a link deletes no registration" "$(get admin /Admin/DeleteRegistration/2; get admin /Admin/ViewRegisteredEvents)" "Bob Jones"
t "deleting a registration" "$(post admin /Admin/ViewRegisteredEvents /Admin/DeleteRegistration/2)" "deleted successfully" "!Bob Jones"
t "deleting a registration frees its seats" "$(get alice /Event/Register/2)" " 2 seats available"
t "deleting an event" "$(post admin /Admin/DeleteEvent/2 /Admin/DeleteEventConfirmed/2)" "deleted successfully" "!Music Festival"
t "deleting an event removes its registrations" "$(get admin /Admin/ViewRegisteredEvents)" "Alice Smith" "!Music Festival"
t "deleting a user" "$(post admin /Admin/ManageUsers /Admin/DeleteUser/2)" "deleted successfully" "!Alice Smith"
t "deleting a user removes their registrations" "$(get admin /Admin/ViewRegisteredEvents)" "<th>User" "!Alice Smith"

echo "$pass passed, $fail failed"
[ $fail = 0 ]
